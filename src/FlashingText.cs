using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Blinks a uGUI Text or a TextMesh.
/// </summary>
public class FlashingText : MonoBehaviour
{
    [Range(1, 30)]
    public float flashingSpeed = 5;

    private Text sr;
    private TextMesh im;
    private Color TextMeshColor;

    private void Awake()
    {
        sr = GetComponent<Text>();
        im = GetComponent<TextMesh>();
        if (im)
        {
            // The original colour is cached so it can be restored after the clear phase.
            TextMeshColor = im.color;
        }
    }

    private void FixedUpdate()
    {
        if (sr)
        {
            // Text is visible one tick in three, which is the opposite phase to
            // FlashingGamepadIcon.
            sr.enabled = ((int)(Time.time * flashingSpeed)) % 3 == 0;
        }
        if (im)
        {
            im.color = ((int)(Time.time * flashingSpeed)) % 3 == 0 ? TextMeshColor : Color.clear;
        }
    }
}
