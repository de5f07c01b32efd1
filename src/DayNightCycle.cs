/*
 * Drives a 1200-second day cycle. Update advances time and picks a normalized time t: currentTime
 * outside, or the fixed insideTime or insideDarkTime inside. It then rotates the sun and sets
 * ambient, sun, shadow, colour, crafting-grid light and post-processing saturation from
 * AnimationCurves sampled at t. CountDays watches currentTime wrap to 0 to add a day, auto-save,
 * update the HUD counter and count down waitDays for a waiting subquest. Start needs Camera.main
 * to carry a PostProcessVolume and CraftingMenu.instance to be set. Other scripts reach this one
 * through the static instance set in Awake.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class DayNightCycle : MonoBehaviour
{
    [Header("Chest Settings")]
    public bool useChestAmbient;

    [Header("Teleport Settings")]
    public bool inside;
    public bool isDark;
    public float insideTime;
    public float insideDarkTime;
    public Vector3 lastOutsidePos;

    [Space(10)]
    public int day;
    public RectTransform dayPointer;

    [Space(10)]
    public GameObject sun;


    [Space(10)]
    [Header("Global Settings")]
    public DaySettings insideSettings;
    public DaySettings outsideSettings;

    [Space(10)]
    public AnimationCurve ambientIntensity;
    public AnimationCurve environmentIntensity;
    public AnimationCurve shadowLength;
    public AnimationCurve gridIntensity;

    [Header("Color Settings")]
    public AnimationCurve saturationIntensity;

    [Space(10)]
    Light sunLight;
    Light gridLight;

    /// <summary>
    /// Phase lengths in seconds; they add up to gameDayTime (600 + 90 + 420 + 90 = 1200).
    /// </summary>
    public const float dayTime = 600;
    public const float duskTime = 90;
    public const float nightTime = 420;
    public const float sunsetTime = 90;

    public const float gameDayTime = 1200;

    public const float startDayTime = 0;
    /// <summary>
    /// Phase starts as fractions of the day: dusk 600 / 1200 = 0.5, night 0.5 + 90 / 1200 = 0.575,
    /// sunset 0.575 + 420 / 1200 = 0.925.
    /// </summary>
    public const float startDuskTime = (startDayTime + dayTime) / gameDayTime;
    public const float startNightTime = startDuskTime + duskTime / gameDayTime;
    public const float startSunsetTime = startNightTime + nightTime / gameDayTime;

    /*
     0 <= day <= 600 - day = normal
     600 <= duskTime <= 690 - duskTime = normal to night
     690 <= nightTime <= 1110 - nightTime = night
     1110 <= sunsetTime <= 1200 - sunsetTime = night to normal
    */

    public bool stopTime = false;
    /// <summary>
    /// Seconds into the current day, kept in [0, 1200) by Update; currentTime exposes it as a 0..1
    /// fraction, so 300 s reads as 0.25.
    /// </summary>
    public float time;
    public float currentTime
    {
        get
        {
            return time / gameDayTime;
        }
        set
        {
            time = value * gameDayTime;
        }
    }

    BiomeType _currentBiome;
    /// <summary>
    /// Every assignment calls SetBiome, even when the value is unchanged.
    /// </summary>
    public BiomeType currentBiome
    {
        get { return _currentBiome; }
        set
        {
            _currentBiome = value;

            SetBiome();
        }
    }

    float lastTime = 0; // Last time day count
    /// <summary>
    /// Days left on a waiting subquest; the waitDays setter clamps and may add one, while
    /// LoadWaitDays writes it unchanged.
    /// </summary>
    int _waitDays = 0;
    public int waitDays
    {
        get { return _waitDays; }
        set
        {
            SetWaitingQuest(value);
        }
    }

    private void Awake()
    {
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        stopTime = false;

        postProcessVolume = Camera.main.gameObject.GetComponent<PostProcessVolume>();
        profile = postProcessVolume.profile;

        sunLight = sun.GetComponent<Light>();
        gridLight = CraftingMenu.instance.craftingGrid.GetComponent<Light>();

        // Set days on screen
        DayCounter.instance.SetNumber(day);
    }

    // Update is called once per frame
    void Update()
    {
        // Modulo wraps time back to 0 after 1200 s, which CountDays reads as a new day; with
        // stopTime set the clock freezes but lighting still refreshes each frame.
        if(!stopTime) time = (time + Time.deltaTime) % gameDayTime;

        float t;

        if (inside)
        {
            t = isDark ? insideDarkTime : insideTime;
        }
        else
        {
            t = currentTime;
        }

        // Sun yaw turns once per day (t = 0.25 gives 90 degrees), and pitch runs from 30 to 70
        // degrees as shadowLength evaluates from 0 to 1.
        float hour = (t * 360) % 360;
        float pitch;

        pitch = 30 + (40 * shadowLength.Evaluate(t));

        sun.transform.localRotation = Quaternion.Euler(new Vector3(pitch, hour, 0));

        SetIntensity();
        SetShadowsIntesity();
        SetSaturationIntensity();
        SetGridIntensity();

        SetPostProcessingSaturation();


        // Days are counted from currentTime, so they keep passing while inside.
        CountDays();

        // Show/Hide MiniMap
        if (Map.instance.miniMap.activeSelf && inside)
        {
            Map.instance.miniMap.SetActive(false);
        }
        else if (!Map.instance.miniMap.activeSelf && !inside)
        {
            Map.instance.miniMap.SetActive(true);
        }
    }

    void SetIntensity()
    {
        float t;

        // The chest ambient takes precedence over inside and outside and uses insideTime even
        // outdoors.
        if (useChestAmbient)
        {
            t = insideTime;
        }
        else if (inside)
        {
            t = isDark ? insideDarkTime : insideTime;
        }
        else
        {
            t = currentTime;
        }

        RenderSettings.ambientIntensity = ambientIntensity.Evaluate(t);
        sunLight.intensity = environmentIntensity.Evaluate(t);
    }

    void SetShadowsIntesity()
    {
        // Inside uses insideTime even when isDark is set.
        if (inside)
        {
            sunLight.shadowStrength = insideSettings.shadowsIntensity.Evaluate(insideTime);
        }
        else
        {
            sunLight.shadowStrength = outsideSettings.shadowsIntensity.Evaluate(currentTime);
        }
    }

    void SetContrast()
    {
    }

    void SetSaturationIntensity()
    {
        if (inside)
        {
            sunLight.color = Color.white;
        }
        else
        {
            // Hue is fixed at 0.088 and value at full; only saturation follows the curve, so
            // saturation 0 gives white light.
            float saturation = saturationIntensity.Evaluate(currentTime);
            Color sunColor = Color.HSVToRGB(0.088f, saturation, 1.0f);
            sunLight.color = sunColor;
        }
    }

    void SetGridIntensity()
    {
        // Always samples currentTime, inside or out.
        gridLight.intensity = gridIntensity.Evaluate(currentTime);
    }

    // Post-processing
    PostProcessVolume postProcessVolume;
    PostProcessProfile profile;

    void SetPostProcessingSaturation()
    {
        ColorGrading colorGradingLayer;
        profile.TryGetSettings(out colorGradingLayer);

        float curveValue = inside ? insideSettings.postProcessingSaturation.Evaluate(insideTime) : outsideSettings.postProcessingSaturation.Evaluate(currentTime);
        float multiplierValue = inside ? insideSettings.saturationMultiplier : outsideSettings.saturationMultiplier;
        // Final saturation is curve value times multiplier, e.g. 0.5 * 2 = 1.
        colorGradingLayer.saturation.value = curveValue * multiplierValue;
    }

    void CountDays()
    {
        // Both values are rounded to two decimals, so last 0.999 (1.00) followed by current 0.001
        // (0.00) counts as the daily wrap and adds a day. The auto-save fires only when the new
        // value is at or below 0.02; any other drop still adds a day but skips the save.
        float _currentTime = (float)System.Math.Round(currentTime, 2);
        float _lastTime = (float)System.Math.Round(lastTime, 2);

        if (_currentTime < _lastTime)
        {
            if(_currentTime <= 0.02f) // day
            {
                Debug.Log("Next Day auto save!");
                AutoSaveManager.instance.NextDayAutoSave();
            }

            day += 1;

            // Set days on screen
            DayCounter.instance.SetNumber(day);
            // Show message
            DayCounter.instance.ShowNextDay(day);
            // count days for waiting quest
            CheckWaitingDays();
        }
        
        // Stored unrounded and after the check, so the next frame compares against this frame.
        lastTime = currentTime;
        
        // Set day pointer on hud
        float rotationValue = -90f + (currentTime * 180f);
        dayPointer.rotation = Quaternion.Euler(0, 0, rotationValue);
    }

    void SetWaitingQuest(int days)
    {
        // Clamps to 0..10, then adds a day when set after 0.85 of the day (past 1020 s), because
        // the wrap less than 180 s later subtracts one. So 3 set at 0.9 stores 4, and the stored
        // value can reach 11.
        _waitDays = Mathf.Clamp(days, 0, 10);

        if (currentTime > 0.85f)
        {
            _waitDays++;
        }
    }

    void CheckWaitingDays()
    {
        if (waitDays > 0)
        {
            // Goes through the setter, which clamps again; right after a wrap currentTime is near
            // 0, so no extra day is added.
            waitDays -= 1;
        }

        // check current subquest
        Subquest currentSubquest = QuestCheck.GetCurrentSubquest();

        if (currentSubquest == null) return;
        // Exact type match, so subclasses of SubquestWait don't count; the subquest completes once
        // the count is 0, including when it was already 0 before this wrap.
        if (currentSubquest.GetType() == typeof(SubquestWait))
        {
            if (waitDays == 0)
            {
                QuestCheck.SetSubquestDone();
            }
        }
    }

    public float GetTime()
    {
        // Same choice of t as Update, without the chest override.
        if (inside && isDark)
            return insideDarkTime;
        else if (inside)
            return insideTime;

        return currentTime;
    }

    public void LoadTime(float time)
    {
        currentTime = time;
        // Matching lastTime keeps CountDays from reading a loaded earlier time as a day wrap.
        lastTime = currentTime;
    }

    // A saved wait already holds the late-day day that the waitDays setter adds.
    public void LoadWaitDays(int days)
    {
        _waitDays = days;
    }

    public static DayNightCycle instance;

    void SetBiome()
    {
        // Refreshes the fog oxygen effect and calls the object activator's biome selection.
        BiomeType _currentBiome = Oxygen.instance.oxygenLevels[Oxygen.instance.currentLevel].biomeType;
        Oxygen.instance.RefreshFogOxygenEffect();
        ObjectActivator.instance.SelectBiome();
    }
}
