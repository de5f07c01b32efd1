/*
 * Holds one set of inside or outside lighting curves; DayNightCycle samples them by normalized
 * time and scales the saturation curve by saturationMultiplier.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New DaySettings", menuName = "Colors/DaySettings")]
public class DaySettings : ScriptableObject
{
    [Header("Shadows Strength")]
    public AnimationCurve shadowsIntensity;

    [Header("Post-processing Saturation")]
    public AnimationCurve postProcessingSaturation;

    [Header("Post-processing Contrast")]
    public AnimationCurve contrast;


    public float saturationMultiplier = 1f;
}
