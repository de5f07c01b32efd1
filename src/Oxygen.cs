/*
 * Keeps the scene fog in step with whether the player stands above the active level's height.
 * Setting currentLevel or useHighQualityFog, Start, and any frame where the player's side of the
 * line differs from lastHasOxygen all run RefreshFogOxygenEffect. Listeners on
 * onOxygenChangedCallback run before that refresh. The first refresh waits for Start, so the other
 * singletons it reads have run Awake.
 */
using UnityEngine;

/// <summary>
/// Oxygen line of the world: there is oxygen above the height of the current level. Each repaired
/// filter raises currentLevel. Fog marks whether the player breathes.
/// </summary>
public class Oxygen : MonoBehaviour
{
    public OxygenLevel[] oxygenLevels;

    [Header("Fog Settings")]
    public Color oxygenFogColor = Color.gray;
    public Color noOxygenFogColor = Color.red;
    public float oxygenFogDensity = 0.005f;
    public float noOxygenFogDensity = 0.03f;

    public delegate void OnOxygenChanged();
    public OnOxygenChanged onOxygenChangedCallback;

    private int _currentLevel;
    public int currentLevel
    {
        get { return _currentLevel; }
        set
        {
            _currentLevel = value;
            if (onOxygenChangedCallback != null)
                onOxygenChangedCallback.Invoke();
            RefreshFogOxygenEffect();
        }
    }

    private bool _useHighQualityFog = true;
    public bool useHighQualityFog
    {
        get { return _useHighQualityFog; }
        set
        {
            _useHighQualityFog = value;
            RefreshFogOxygenEffect();
        }
    }

    private bool lastHasOxygen;

    public static Oxygen instance;
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        RefreshFogOxygenEffect();
    }

    void Update()
    {
        // Walking across the oxygen line changes the fog too, not only teleports and repairs.
        if (hasOxygen() != lastHasOxygen)
            RefreshFogOxygenEffect();
    }

    public bool hasOxygen()
    {
        return hasOxygen(PlayerController.instance.transform.position);
    }

    public bool hasOxygen(Vector3 pos)
    {
        // currentLevel must index oxygenLevels. A y equal to the height has no oxygen: with height
        // 10, y 10 gives false.
        return pos.y > oxygenLevels[currentLevel].height;
    }

    public void RefreshFogOxygenEffect()
    {
        // Update compares against this cached value each frame to catch a crossing.
        lastHasOxygen = hasOxygen();
        bool inside = DayNightCycle.instance.inside;

        // Colour and density are still set while inside, ready for when fog returns.
        RenderSettings.fog = !inside;
        RenderSettings.fogMode = useHighQualityFog ? FogMode.ExponentialSquared : FogMode.Exponential;
        RenderSettings.fogColor = lastHasOxygen ? oxygenFogColor : noOxygenFogColor;
        RenderSettings.fogDensity = lastHasOxygen ? oxygenFogDensity : noOxygenFogDensity;
    }
}

[System.Serializable]
public class OxygenLevel
{
    public float height;
    public BiomeType biomeType;
}
