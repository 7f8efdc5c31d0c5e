/*
 * Each physics step, eases the sprite's color toward a hidden color while the object is past a
 * height in the chosen direction, else toward a visible color.
 */
using UnityEngine;

public class FadeSpriteOnHeight : MonoBehaviour
{
    public Color fadeInColor = Color.white;
    public Color fadeOutColor = Color.clear;
    public DisableDirecion direction;
    public float height;

    private SpriteRenderer sr;

    private void Awake()
    {
        sr = GetComponent<SpriteRenderer>();
    }

    private void FixedUpdate()
    {
        var hide = direction == DisableDirecion.Up ?
            transform.position.y > height : transform.position.y < height;

        // Moves a fraction of the remaining gap each step, so the fade eases out; at a 0.02 s
        // step, that fraction is 0.3.
        sr.color = Color.Lerp(sr.color,
            hide ? fadeOutColor : fadeInColor, Time.deltaTime * 15);
    }
}
