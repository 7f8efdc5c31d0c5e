/*
 * Animates a row of pin sprites as spectrum bars. Each frame, while the linked AudioSource plays,
 * it samples the AudioListener's spectrum, which covers all heard audio. Each pin's Y scale is set
 * from one band; otherwise the pins flatten to minY. The height range comes from the first pin's X
 * scale. A yellow glow fades out over a duration set by Glow, and coroutines ease multiplier or
 * the pin colour over time.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaveManager : MonoBehaviour
{
    [Range(0.1f, 10f)]
    public float multiplier = 1f;
    public SpriteRenderer glow;
    public SpriteRenderer[] pins;
    public GameObject optionjalAudioSource;
    /// <summary>
    /// Starts at 64 and is doubled in Start, so the spectrum array stays a power of two larger than
    /// the pin count.
    /// </summary>
    private int spectrumSize = 64;
    private float[] spectrum = new float[0];
    private float glowEnd;
    private float glowStart;

    public float minY
    {
        get
        {
            // minY is X / 10 and maxY is X * 10, so minYmultiplier is always 100. For example, X =
            // 0.5 gives minY 0.05 and maxY 5.
            return pins[0].transform.localScale.x / 10f;
        }
    }

    public float maxY
    {
        get
        {
            return pins[0].transform.localScale.x * 10f;
        }
    }

    public float minYmultiplier
    {
        get
        {
            return (maxY / minY);
        }
    }

    // Start is called before the first frame update
    public void Start()
    {
        // Doubles until the size exceeds pins.Length. For example, 80 pins: 64 < 81, so the size
        // becomes 128.
        while (spectrumSize < pins.Length + 1)
            spectrumSize = spectrumSize * 2;
        spectrum = new float[spectrumSize];
        glow.color = Color.clear;
    }

    // Update is called once per frame
    void Update()
    {
        if (optionjalAudioSource)
            UpdateSpectrum(optionjalAudioSource.GetComponent<AudioSource>());
        else
            Reset();
        UpdateGlow();
    }

    private void UpdateGlow()
    {
        // Fades linearly from yellow at glowStart to clear at glowEnd. Glow(0) leaves glowEnd
        // equal to the current time, so this branch never runs.
        if (Time.time < glowEnd)
            glow.color = Color.Lerp(Color.yellow, Color.clear, (Time.time - glowStart) / (glowEnd - glowStart));
        else if (glow.color != Color.clear)
            glow.color = Color.clear;
    }

    public void UpdateSpectrum(AudioSource audiosource)
    {
        if (audiosource.isPlaying)
        {
            AudioListener.GetSpectrumData(spectrum, 0, FFTWindow.Rectangular);
            for (int i = 0; i < pins.Length; i++)
            {
                // Splits the spectrum evenly across pins. With 64 samples and 8 pins, pin 2 covers
                // indices 16 to 24.
                int start = (spectrum.Length * (i)) / pins.Length;
                int end = (spectrum.Length * (i + 1)) / pins.Length;

                float intensity = 0;
                // Takes one sample near the band's middle rather than an average. For pin 2: 24 -
                // 8 / 2 = 20.
                intensity = spectrum[end - (end - start) / 2];
                // Weights higher pins more by ((i + 1) / (n + 1))² × 10. With 8 pins, pin 0 gets
                // about 0.12 and pin 7 about 7.9.
                intensity *= Mathf.Pow(((float)(i + 1) / (pins.Length + 1)), 2) * 10;
                // Height is minY plus intensity × 100 × multiplier, since minYmultiplier is fixed
                // at 100.
                float target = minY + intensity * minYmultiplier * multiplier;
                pins[i].transform.localScale = new Vector3(
                    pins[i].transform.localScale.x,
                    target,
                    pins[i].transform.localScale.z);
            }
        }
        else
            Reset();
    }

    public void Glow(float duration)
    {
        glowStart = Time.time;
        glowEnd = Time.time + duration;
    }

    public void Reset()
    {
        foreach (SpriteRenderer s in pins)
            s.transform.localScale = new Vector3(
                s.transform.localScale.x,
                minY,
                s.transform.localScale.z);
    }

    public void FadeMultiplier(float from, float to, float time)
    {
        StartCoroutine(FadeMultiplierCR(from, to, time));
    }

    private IEnumerator<WaitForEndOfFrame> FadeMultiplierCR(float from, float to, float duration)
    {
        float startTime = Time.time;
        while (Time.time < startTime + duration)
        {
            // Linear interpolation from from to to, evaluated at the end of each frame.
            multiplier = Mathf.Lerp(from, to, (Time.time - startTime) / duration);
            yield return new WaitForEndOfFrame();
        }
        // Sets the exact target after the loop, since the last step of the loop stops short of it.
        multiplier = to;
    }

    public void FadeColor(Color from, Color to, float time)
    {
        StartCoroutine(FadeColorCR(from, to, time));
    }

    private IEnumerator<WaitForEndOfFrame> FadeColorCR(Color from, Color to, float duration)
    {
        float startTime = Time.time;
        while (Time.time < startTime + duration)
        {
            // Squaring the progress makes the colour change start slowly and speed up. Halfway
            // through, the blend is 0.25.
            SetColor(Color.Lerp(from, to, Mathf.Pow((Time.time - startTime) / duration, 2)));
            yield return new WaitForEndOfFrame();
        }
        SetColor(to);
    }

    public void SetColor(Color color)
    {
        foreach (SpriteRenderer pin in pins)
            pin.color = color;
    }
}
