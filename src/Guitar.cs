/*
 * An instrument that plays a sprite-sheet trail over each attack, fading it out and mirroring it
 * for counter-clockwise swings. The trail only runs when a child named "movement_effect" exists
 * and frames are assigned. It also sets its shoot point 0.72 units along its local up.
 */
using UnityEngine;


public class Guitar : Instrument
{
    SpriteRenderer trailIMG;
    float trailStartTime;
    float trailEndTime;
    public Sprite[] trailFrames;

    /// <summary>
    /// trailIMG stays null without the child or without frames, and that null is what makes Update
    /// and OnAttack skip the trail.
    /// </summary>
    protected void Awake()
    {
        base.Awake();
        if (transform.Find("movement_effect") && trailFrames.Length != 0)
        {
            trailIMG = transform.Find("movement_effect").GetComponent<SpriteRenderer>();
        }
    }
    protected void Update()
    {
        base.Update();
        if (trailIMG != null)
        {
            if (Time.time > trailEndTime)
            {
                if (trailIMG.enabled)
                {
                    trailIMG.enabled = false;
                }
            }
            else
            {
                try
                {
                    // The frame is the elapsed fraction times the frame count, and alpha is the
                    // square root of what remains. With 8 frames at progress 0.5 that gives frame
                    // 4 and alpha about 0.71. At progress exactly 1 the index equals the array
                    // length; the catch swallows the exception and the sprite stays as it was.
                    float progress = ((Time.time - trailStartTime) / (trailEndTime - trailStartTime));
                    int frame = (int)(trailFrames.Length * progress);
                    trailIMG.sprite = trailFrames[frame];
                    trailIMG.color = new Color(trailIMG.color.r, trailIMG.color.g, trailIMG.color.b, Mathf.Pow((1 - progress), .5f));
                }
                catch (System.Exception)
                {
                }

            }
        }
    }
    /// <summary>
    /// Restarts the trail at full opacity for the attack's duration; it is flipped when the swing
    /// is not clockwise.
    /// </summary>
    public override void OnAttack(float attackDuration, bool clockwise)
    {
        base.OnAttack(attackDuration, clockwise);
        if (trailIMG)
        {
            trailStartTime = Time.time;
            trailEndTime = Time.time + attackDuration;
            trailIMG.color = new Color(trailIMG.color.r, trailIMG.color.g, trailIMG.color.b, 1);
            trailIMG.enabled = true;
            trailIMG.flipX = clockwise == false;
        }
    }
    public override Vector3 GetShootPos()
    {
        return base.transform.position + base.transform.up * 4 * 0.18f;
    }
}
