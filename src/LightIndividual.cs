/*
 * Drives one light's intensity from a curve sampled at the day-night cycle's current time.
 * Redundant updates are skipped with a cached last value.
 */
using UnityEngine;

public class LightIndividual : MonoBehaviour
{
    public float maxIntensity = 1f;
    public AnimationCurve lightIntensity;

    private DayNightCycle dayNightCycle;

    private Light lightSource;
    private float lastLightIntensity;

    private void Awake()
    {
        // Requires DayNightCycle.instance to be assigned before this Awake runs.
        dayNightCycle = DayNightCycle.instance;
        lightSource = GetComponent<Light>();
    }

    private void OnEnable()
    {
        lightSource.enabled = false;
        // Setting the cache to 2 forces the next frame to reapply unless the curve evaluates to
        // about 2.
        lastLightIntensity = 2f;
    }

    private void Update()
    {
        SetLight();
    }

    private void SetLight()
    {
        // LightSource
        float lightIntensityValue = lightIntensity.Evaluate(dayNightCycle.currentTime);
        SetLightIntensity(lightIntensityValue);
    }

    private void SetLightIntensity(float value)
    {
        if (Mathf.Approximately(value, lastLightIntensity)) return;

        // Values below 0.01 switch the light off instead of leaving a near-zero light enabled.
        if (value >= 0.01f)
        {
            lightSource.enabled = true;
            lightSource.intensity = value * maxIntensity;
        }
        else
        {
            lightSource.enabled = false;
        }

        lastLightIntensity = value;
    }
}
