using UnityEngine;

/// <summary>
/// The instrument a fighter plays: its sprite sits on this object. A defence sends out a wave that
/// swells the instrument for its duration, in proportion to the timing score.
/// </summary>
public class Instrument : MonoBehaviour
{
    /// <summary>
    /// Instruments that turn any good enough timing into perfect timing.
    /// </summary>
    public bool forcePerfectTime = false;

    protected SpriteRenderer instrumentSprite;
    private Vector3 restScale = Vector3.one;
    private float waveStart, waveEnd, waveRange;

    protected void Awake()
    {
        instrumentSprite = GetComponent<SpriteRenderer>();
    }

    protected void Update()
    {
        if (Time.time < waveEnd)
        {
            // The wave swells the instrument by up to half its range and settles back by the end.
            float progress = (Time.time - waveStart) / (waveEnd - waveStart);
            transform.localScale = restScale * (1f + waveRange * 0.5f * (1f - progress));
        }
        else if (waveEnd > 0)
        {
            transform.localScale = restScale;
            waveEnd = 0;
        }
    }

    /// <summary>
    /// The swing lasts attackDuration; counter-clockwise swings are mirrored by the instruments
    /// that draw a trail.
    /// </summary>
    public virtual void OnAttack(float attackDuration, bool clockwise)
    {
    }

    public virtual Vector3 GetShootPos()
    {
        return transform.position;
    }

    public void SetVisible(bool visible)
    {
        if (instrumentSprite != null)
        {
            instrumentSprite.enabled = visible;
        }
    }

    public void StartWave(float duration, float range)
    {
        if (waveEnd <= 0)
        {
            restScale = transform.localScale;
        }
        waveStart = Time.time;
        waveEnd = Time.time + duration;
        waveRange = range;
    }

    public bool ForcedPerfectTime()
    {
        return forcePerfectTime;
    }
}
