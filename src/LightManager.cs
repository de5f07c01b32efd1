/*
 * Holds the player's light and a list of tag-based presets. The preset comes from the last
 * matching tag added, or the first preset when no tags are held. Adding or removing a tag
 * reapplies range, angle and colour, and resets the caches. Every frame, intensity and shadow
 * strength are sampled from the preset's curves at the day-night time. Each is written only when
 * it changes. lightTags must hold at least one entry, since the first entry is the default.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LightManager : MonoBehaviour
{
    public Light playerLight;
    /// <summary>
    /// Tags may repeat; Remove drops only the first match, so a tag added twice stays in effect
    /// until removed twice.
    /// </summary>
    [HideInInspector] public List<string> playerLights;
    public List<LightTag> lightTags = new List<LightTag>();

    LightTag currentLight;
    float lastLightIntensity = 2f;
    float lastLightShadows = 2f;

    public static LightManager instance;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        
    }

    void Update()
    {
        SetLight();
    }

    public void AddLightTag(string tag)
    {
        playerLights.Add(tag);
        refreshLights();
    }

    public void RemoveLightTag(string tag)
    {
        playerLights.Remove(tag);
        refreshLights();
    }

    void refreshLights()
    {
        enableLights();
        SetLightProperties();
    }

    /// <summary>
    /// The last tag in playerLights wins; for example, ["A","B"] selects B. First throws if a tag
    /// has no LightTag with that name.
    /// </summary>
    void enableLights()
    {
        currentLight = null;

        foreach(string tag in playerLights)
        {
            LightTag lightTag = lightTags.First(x => x.tag == tag);
            currentLight = lightTag;
        }

        if (currentLight == null) currentLight = lightTags[0];
    }

    void SetLightProperties()
    {
        playerLight.spotAngle = currentLight.angle;
        playerLight.range = currentLight.range;
        playerLight.color = currentLight.color;

        // Resetting both caches to 2 makes the next SetLight apply the new preset's curves.
        lastLightIntensity = 2f;
        lastLightShadows = 2f;
    }

    void SetLight()
    {
        // Falls back to the first preset if no tag change has yet run enableLights.
        LightTag light = (currentLight == null) ? lightTags[0] : currentLight;

        // PlayerLight
        float time = DayNightCycle.instance.GetTime();
        float lightIntensityValue = light.lightIntensity.Evaluate(time);
        float shadowsValue = light.shadowsIntensity.Evaluate(time);
        SetLightIntensity(lightIntensityValue, light);
        SetLightShadows(shadowsValue, light);
    }

    /// <summary>
    /// Below 0.01 the light is disabled; otherwise the curve value scales the preset's
    /// maxIntensity.
    /// </summary>
    void SetLightIntensity(float value, LightTag lightTag)
    {
        if (Mathf.Approximately(value, lastLightIntensity)) return;

        if (value >= 0.01f)
        {
            playerLight.enabled = true;
            playerLight.intensity = value * lightTag.maxIntensity;
        }
        else
        {
            playerLight.enabled = false;
        }

        lastLightIntensity = value;
    }

    /// <summary>
    /// Below 0.01 shadows are turned off; otherwise soft shadows are used, with strength scaled by
    /// maxShadows.
    /// </summary>
    void SetLightShadows(float value, LightTag lightTag)
    {
        if (Mathf.Approximately(value, lastLightShadows)) return;

        if (value >= 0.01f)
        {
            playerLight.shadows = LightShadows.Soft;
            playerLight.shadowStrength = value * lightTag.maxShadows;
        }
        else
        {
            playerLight.shadows = LightShadows.None;
        }

        lastLightShadows = value;
    }

    [System.Serializable]
    public class LightTag
    {
        public string tag;
        public float maxIntensity;
        public float maxShadows;
        public float range;
        public float angle;

        [Space(10)]
        public AnimationCurve lightIntensity;
        public AnimationCurve shadowsIntensity;

        [Space(10)]
        public Color color = Color.white;
    }
}
