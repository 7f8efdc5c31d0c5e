/*
 * Blinks a UI Text or TextMesh on each physics step, showing it only when floor(Time.time times
 * flashingSpeed) mod 3 is 0; at speed 5 that is 0.2 s in every 0.6 s.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlashingText : MonoBehaviour
{
    [Range(1, 30)]
    public float flashingSpeed = 5;

    private Text text;
    private TextMesh textMesh;
    /// <summary>
    /// Color captured in Awake and restored whenever the TextMesh is visible, since hiding sets it
    /// to clear.
    /// </summary>
    private Color TextMeshColor;

    private void Awake()
    {
        text = GetComponent<Text>();
        textMesh = GetComponent<TextMesh>();
        if (textMesh)
        {
            TextMeshColor = textMesh.color;
        }
    }

    private void FixedUpdate()
    {
        if (text)
        {
            text.enabled = ((int)(Time.time * flashingSpeed)) % 3 == 0;
        }
        if (textMesh)
        {
            textMesh.color = ((int)(Time.time * flashingSpeed)) % 3 == 0 ? TextMeshColor : Color.clear;
        }
    }
}
