/*
 * Animates a pair of screen border bars to a target height given in pixels, run through the last
 * GameBorders to wake; 100 shows them, 0 hides them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameBorders : MonoBehaviour
{
    public static GameBorders bordersManager;
    public RectTransform borderUp, borderDown;
    void Awake()
    {
        bordersManager = this;
    }
    public static void ShowBorders()
    {
        SwitchToCustomBorders(100);
    }
    public static void HideBorders()
    {
        SwitchToCustomBorders(0f);
    }
    public static void SwitchToCustomBorders(float height = 100, float duration = 0.5f)
    {
        if (bordersManager)
        {
            bordersManager.StartCoroutine(bordersManager.MoveBordersTo(height, duration));
        }
        else
        {
            Debug.Log("Missing active borders manager!");
        }
    }
    IEnumerator MoveBordersTo(float height, float duration)
    {
        // Turns the pixel height into a y scale relative to the upper border's own height: with a
        // 200-pixel bar, 100 becomes a scale of 0.5.
        height = height / borderUp.rect.height;

        borderUp.gameObject.SetActive(true);
        borderDown.gameObject.SetActive(true);

        float startTime = Time.time;

        while (Time.time <= startTime + duration)
        {
            // Each animation grows the scale from 0 to the target rather than from the current
            // scale.
            borderDown.localScale = borderUp.localScale = new Vector3(1, height * ((Time.time - startTime) / duration), 1);
            yield return new WaitForEndOfFrame();
        }

        borderDown.localScale = borderUp.localScale = new Vector3(1, height, 1);

        // A target of 0 deactivates both bars once the animation ends.
        if(height == 0)
        {
            borderUp.gameObject.SetActive(false);
            borderDown.gameObject.SetActive(false);
        }

    }

}
