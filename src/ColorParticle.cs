/*
 * Sets a particle system's start color from a base color. Its brightness and alpha follow curves
 * over the day-night time, using the inside time when indoors. The color is refreshed every frame
 * while the system is playing.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class ColorParticle : MonoBehaviour
{
    public bool activeParticleOnStart;
    public ColorSettings currentSettings;

    ParticleSystem particle;
    ParticleSystem.MainModule main;
    DayNightCycle dayNightCycle;

    float hue;
    float saturation;
    float value;
    float alpha;

    void Start()
    {
        particle = GetComponent<ParticleSystem>();
        main = particle.main;
        dayNightCycle = DayNightCycle.instance;
        SetParticleColor();
    }

    /// <summary>
    /// OnEnable runs before Start, so references are fetched here too before coloring and playing.
    /// </summary>
    private void OnEnable() {
        if (!activeParticleOnStart) return;

        particle = GetComponent<ParticleSystem>();
        main = particle.main;
        dayNightCycle = DayNightCycle.instance;
        SetParticleColor();
        particle.Play();
    }

    void Update()
    {
        if (!particle.isPlaying) return;

        SetParticleColor();
    }

    private void SetParticleColor() {
        float time = dayNightCycle.inside ? dayNightCycle.insideTime : dayNightCycle.currentTime;

        // Only the hue and saturation of baseColor are kept; value and alpha are taken from the
        // curves at the current time.
        Color.RGBToHSV(currentSettings.baseColor, out hue, out saturation, out value);
        value = currentSettings.value.Evaluate(time);
        alpha = currentSettings.alpha.Evaluate(time);

        Color output = Color.HSVToRGB(hue, saturation, value);
        output.a = alpha;
        main.startColor = output;
    }
}
