/*
 * Cycles a sprite array on the object's SpriteRenderer or, when there is none, its UI Image. The
 * frame is picked from game time, not from a count of updates.
 */
using UnityEngine;

public class SpriteFramedAnimation : MonoBehaviour
{
    public Sprite[] frames;
    [Range(1, 30)]
    public float animationSpeed = 7;
    SpriteRenderer sr;
    UnityEngine.UI.Image im;

    void Awake()
    {
        sr = GetComponent<SpriteRenderer>();
        im = GetComponent<UnityEngine.UI.Image>();
    }

    void Update()
    {
        if (frames.Length > 0)
        {
            if (sr != null)
            {
                // Index is floor(time × speed) mod frame count: at speed 7 with 4 frames, time 1.2
                // gives 8 % 4 = frame 0. The sprite is assigned only when it differs.
                if (sr.sprite != frames[(int)(Time.time * animationSpeed) % frames.Length])
                {
                    sr.sprite = frames[(int)(Time.time * animationSpeed) % frames.Length];
                }
            }
            else if(im != null)
            {
                if (im.sprite != frames[(int)(Time.time * animationSpeed) % frames.Length])
                {
                    im.sprite = frames[(int)(Time.time * animationSpeed) % frames.Length];
                }
            }
        }
    }
}
