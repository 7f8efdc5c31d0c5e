/*
 * Fades a full-screen image between two colors over a set time. The single instance is created on
 * first use from the FadeEffect prefab in Resources, and the image is shown during a fade and
 * hidden again when a fade ends fully transparent.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class FadeEffect : MonoBehaviour
{
    static FadeEffect _inst;
    public Image screen;
    public static FadeEffect instance
    {
        get
        {
            if (!_inst)
            {
                _inst = ((GameObject)Instantiate(Resources.Load("FadeEffect"))).GetComponent<FadeEffect>();
            }
            return _inst;
        }

    }
    void Awake()
    {
        // Runs during the Instantiate call in the instance getter, so screen is set before any
        // fade uses it.
        screen = transform.GetChild(0).GetComponent<Image>();
        screen.enabled = false;
    }
    public static void FadeToColor(Color startColor, Color finalColor, float lenght = 0.5f)
    {
        instance.StartCoroutine(instance.FadeToColorCR(startColor, finalColor, lenght));
    }
    /// <summary>
    /// Starts from the image's current color, so one fade can pick up where the last one left off.
    /// </summary>
    public static void FadeToColor(Color finalColor, float lenght = 0.5f)
    {
        instance.StartCoroutine(instance.FadeToColorCR(instance.screen.color, finalColor, lenght));
    }
    public IEnumerator FadeToColorCR(Color startColor, Color finalColor, float lenght)
    {
        screen.enabled = true;
        float startTime = Time.time;

        while(Time.time < startTime + lenght)
        {
            // The blend fraction grows from 0 to 1 over the duration: halfway through a 0.5-second
            // fade it is 0.5. A duration of 0 skips the loop and jumps to the final color.
            screen.color = Color.Lerp(startColor, finalColor, (Time.time - startTime) / lenght);
            yield return new WaitForEndOfFrame();
        }

        screen.color = finalColor;

        if (finalColor.a == 0)
        {
            screen.enabled = false;
        }
    }
}
