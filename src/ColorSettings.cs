using UnityEngine;

/// <summary>
/// Particle colour over the day: hue and saturation from baseColor, brightness and alpha from the
/// curves evaluated at the normalised time of day.
/// </summary>
[System.Serializable]
public class ColorSettings
{
    public Color baseColor;
    public AnimationCurve value;
    public AnimationCurve alpha;
}
