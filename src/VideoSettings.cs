/*
 * Connects the graphics and language menu controls to Unity's quality settings, the main light,
 * the camera's post-processing profile and LanguageManager. At Start it fills the resolution list,
 * then either applies a saved settings.json to the controls and the engine or, with no file, reads
 * the engine's current state into the controls. Most Set methods apply one control and call Save,
 * which writes video and audio values together, so the file is rewritten on each change.
 * Resolution and full-screen changes are not part of the saved data. Every language change raises
 * onLanguageChangedCallback.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

public class VideoSettings : MonoBehaviour
{
    public TMP_Dropdown resolution;
    public Toggle fullScreen;
    public TMP_Dropdown shadows;
    public Toggle softShadows;
    public Toggle highQualityFog;
    public TMP_Dropdown textures;
    public Toggle ambientOccluson;
    public TMP_Dropdown antyAliasing;
    public TMP_Dropdown language;
    public Toggle vSync;
    public Slider contrast;
    [Space(10)]
    public Light directionalLight;
    /// <summary>
    /// Listeners run after any language change, whether it comes from the dropdown, a button or the
    /// initial system-language read.
    /// </summary>
    public delegate void OnLanguageChanged();
    public OnLanguageChanged onLanguageChangedCallback;

    public static VideoSettings instance;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        GetResolutions();
        // Load only fills the controls, and SetSettings then pushes them into the engine. Without
        // a file, engine state fills the controls instead.
        if (Load())
        {
            SetSettings();
        }
        else
        {
            ReadSettings();
        }
    }

    /// <summary>
    /// Returns false when there is no settings file. Assigning value and isOn here raises the
    /// controls' change events, unlike the SetValueWithoutNotify calls elsewhere. Full screen comes
    /// from the current screen state rather than the file.
    /// </summary>
    private bool Load()
    {
        SettingsContainer container = SaveSettings.LoadGameSettings();
        if (container == null)
        {
            return false;
        }
        shadows.value = container.shadowsQuality;
        softShadows.isOn = container.softShadows;
        highQualityFog.isOn = container.highQualityFog;
        textures.value = container.texturesQuality;
        antyAliasing.value = container.antyAliasing;
        ambientOccluson.isOn = container.ambientOcclusion;
        vSync.isOn = container.vSync;
        contrast.value = container.contrast;
        language.value = container.language;

        ReadFullScreen();

        AudioSettings a = AudioSettings.instance;

        a.sliderMusic.value = container.music;
        a.sliderSfx.value = container.soundFX;
        a.ambientSlider.value = container.ambient;
        return true;
    }

    /// <summary>
    /// Snapshots every control, not just the one that changed.
    /// </summary>
    private void Save()
    {
        SaveSettings.SaveGameSettings(SaveSettings.GetAllSettings());
    }

    /// <summary>
    /// Fog and contrast have no Read method, so their current control values are applied instead,
    /// and those two calls each write the settings file.
    /// </summary>
    private void ReadSettings()
    {
        ReadShadows();
        ReadSoftShadows();
        ReadAntyaliasing();
        ReadAmbientOcclusion();
        ReadVsync();
        ReadTexturesQuality();
        ReadLanguage();
        ReadFullScreen();
        SetFogQuality();
        SetContrast();
    }

    /// <summary>
    /// Each of these nine calls saves, so applying a loaded file rewrites it nine times.
    /// </summary>
    public void SetSettings()
    {
        SetShadows();
        SetSoftShadows();
        SetAntyaliasing();
        SetAmbientOcclusion();
        SetVsync();
        SetTexturesQuality();
        SetContrast();
        SetFogQuality();
        SetLanguage();
    }

    /// <summary>
    /// Lists every Screen.resolutions entry as "width x height" and preselects the one matching the
    /// current resolution. Entries that differ only in refresh rate get identical labels, and the
    /// last match wins; if nothing matches, index 0 stays selected.
    /// </summary>
    void GetResolutions()
    {
        Resolution[] resolutions = Screen.resolutions;
        List<string> options = new List<string>();
        int currentResolution = 0;
        for (int i = 0; i < resolutions.Length; i++)
        {
            string option = resolutions[i].width + " x " + resolutions[i].height;
            options.Add(option);
            if (Screen.currentResolution.width == resolutions[i].width)
            {
                if (Screen.currentResolution.height == resolutions[i].height)
                {
                    currentResolution = i;
                }
            }
        }
        resolution.ClearOptions();
        resolution.AddOptions(options);

        // Selects the entry without raising the dropdown's change event.
        resolution.SetValueWithoutNotify(currentResolution);
    }

    /// <summary>
    /// Passes the current resolution's width-to-height ratio to RatioChanger if one exists; 1920 by
    /// 1080 gives about 1.78.
    /// </summary>
    public void SetRatio()
    {
        Resolution res = Screen.currentResolution;
        float ratio = (1f * res.width) / (1f * res.height);
        if (RatioChanger.instance != null)
        {
            RatioChanger.instance.Refresh(ratio);
        }
    }

    public void SetResolution()
    {
        int id = resolution.value;
        Resolution[] resolutions = Screen.resolutions;
        // The dropdown index goes straight into Screen.resolutions, matching the order
        // GetResolutions listed; the bound check skips indices past the end.
        if (id < resolutions.Length)
        {
            Resolution res = resolutions[id];
            // Keeps the current full-screen mode.
            Screen.SetResolution(res.width, res.height, Screen.fullScreen);
            float ratio = (1f * res.width) / (1f * res.height);
            if (RatioChanger.instance != null)
            {
                RatioChanger.instance.Refresh(ratio);
            }
        }
    }

    private void ReadFullScreen()
    {
        fullScreen.isOn = Screen.fullScreen;
    }

    public void SetFullScreen()
    {
        Screen.fullScreen = fullScreen.isOn;
    }

    /// <summary>
    /// Uses the system language, not a saved choice. The code is stored in LanguageManager as is,
    /// even when unknown, while the dropdown falls back to index 0.
    /// </summary>
    void ReadLanguage()
    {
        string currentLang = LanguageManager.GetSystemLanguage();
        LanguageManager.lang = currentLang;
        int index;
        // Indices must match the dropdown option order and the reverse switch in SetLanguage; for
        // example, "ru" maps to 2.
        switch (currentLang)
        {
            default:        index = 0; break;
            case "en":      index = 0; break;
            case "pl":      index = 1; break;
            case "ru":      index = 2; break;
            case "zh":      index = 3; break;
            case "cz":      index = 4; break;
            case "pt":      index = 5; break;
            case "es":      index = 6; break;
            case "de":      index = 7; break;
            case "tr":      index = 8; break;
        }
        language.SetValueWithoutNotify(index);
        if (onLanguageChangedCallback != null)
        {
            onLanguageChangedCallback();
        }
    }

    public void SetLanguage()
    {
        // Out-of-range indices fall back to English.
        switch (language.value)
        {
            default: LanguageManager.lang = "en"; break;
            case 0: LanguageManager.lang = "en"; break;
            case 1: LanguageManager.lang = "pl"; break;
            case 2: LanguageManager.lang = "ru"; break;
            case 3: LanguageManager.lang = "zh"; break;
            case 4: LanguageManager.lang = "cz"; break;
            case 5: LanguageManager.lang = "pt"; break;
            case 6: LanguageManager.lang = "es"; break;
            case 7: LanguageManager.lang = "de"; break;
            case 8: LanguageManager.lang = "tr"; break;
        }
        if (onLanguageChangedCallback != null)
        {
            onLanguageChangedCallback();
        }
        Save();
    }

    /// <summary>
    /// Sets the language and the dropdown together for a direct choice, without raising the
    /// dropdown's event; unlisted values fall back to English at index 0.
    /// </summary>
    public void SetLanguageButton(GameLang gameLang)
    {
        switch (gameLang)
        {
            default: 
                LanguageManager.lang = "en"; 
                language.SetValueWithoutNotify(0);
                break;
            case GameLang.English:
                LanguageManager.lang = "en";
                language.SetValueWithoutNotify(0);
                break;
            case GameLang.Polish: 
                LanguageManager.lang = "pl"; 
                language.SetValueWithoutNotify(1);
                break;
            case GameLang.Russian:
                LanguageManager.lang = "ru"; 
                language.SetValueWithoutNotify(2);
                break;
            case GameLang.Chinese:
                LanguageManager.lang = "zh"; 
                language.SetValueWithoutNotify(3);
                break;
            case GameLang.Czech:
                LanguageManager.lang = "cz"; 
                language.SetValueWithoutNotify(4);
                break;
            case GameLang.Portuguese:
                LanguageManager.lang = "pt";
                language.SetValueWithoutNotify(5);
                break;
            case GameLang.Spanish:
                LanguageManager.lang = "es"; 
                language.SetValueWithoutNotify(6);
                break;
            case GameLang.German:
                LanguageManager.lang = "de"; 
                language.SetValueWithoutNotify(7);
                break;
            case GameLang.Turkish:
                LanguageManager.lang = "tr"; 
                language.SetValueWithoutNotify(8);
                break;
        }
        if (onLanguageChangedCallback != null)
        {
            onLanguageChangedCallback();
        }
        Save();
    }

    /// <summary>
    /// Disabled shadows give 0 whatever the resolution; otherwise Low to VeryHigh give 1 to 4.
    /// </summary>
    private void ReadShadows()
    {
        ShadowResolution res = QualitySettings.shadowResolution;
        if (QualitySettings.shadows == ShadowQuality.Disable)
        {
            shadows.value = 0;
            return;
        }
        if (res == ShadowResolution.Low)
        {
            shadows.value = 1;
            return;
        }
        if (res == ShadowResolution.Medium)
        {
            shadows.value = 2;
            return;
        }
        if (res == ShadowResolution.High)
        {
            shadows.value = 3;
            return;
        }
        if (res == ShadowResolution.VeryHigh)
        {
            shadows.value = 4;
            return;
        }
    }

    /// <summary>
    /// Inverse of ReadShadows: value 0 disables shadows and also drops resolution to Low, and a
    /// value outside 0 to 4 keeps the All and High defaults.
    /// </summary>
    public void SetShadows()
    {
        ShadowQuality shadowQuality = ShadowQuality.All;
        ShadowResolution shadowResolution = ShadowResolution.High;

        if (shadows.value == 0)
        {
            shadowQuality = ShadowQuality.Disable;
            shadowResolution = ShadowResolution.Low;
        }
        else if (shadows.value == 1)
        {
            shadowQuality = ShadowQuality.All;
            shadowResolution = ShadowResolution.Low;
        }
        else if (shadows.value == 2)
        {
            shadowQuality = ShadowQuality.All;
            shadowResolution = ShadowResolution.Medium;
        }
        else if (shadows.value == 3)
        {
            shadowQuality = ShadowQuality.All;
            shadowResolution = ShadowResolution.High;
        }
        else if (shadows.value == 4)
        {
            shadowQuality = ShadowQuality.All;
            shadowResolution = ShadowResolution.VeryHigh;
        }

        QualitySettings.shadows = shadowQuality;
        QualitySettings.shadowResolution = shadowResolution;
        Save();
    }

    /// <summary>
    /// Any light shadow mode other than Hard, including none, reads as soft.
    /// </summary>
    private void ReadSoftShadows()
    {
        if (directionalLight.shadows == LightShadows.Hard)
        {
            softShadows.isOn = false;
        }
        else
        {
            softShadows.isOn = true;
        }
    }

    public void SetSoftShadows()
    {
        if (softShadows.isOn)
        {
            directionalLight.shadows = LightShadows.Soft;
        }
        else
        {
            directionalLight.shadows = LightShadows.Hard;
        }
        Save();
    }

    /// <summary>
    /// Forwards the toggle only when an Oxygen instance exists, but saves either way.
    /// </summary>
    public void SetFogQuality()
    {
        if (Oxygen.instance != null)
        {
            Oxygen.instance.useHighQualityFog = highQualityFog.isOn;
        }
        Save();
    }

    /// <summary>
    /// Maps an MSAA sample count of 0, 2, 4 or 8 to dropdown index 0 to 3; any other count leaves
    /// the dropdown unchanged.
    /// </summary>
    private void ReadAntyaliasing()
    {
        int aa = QualitySettings.antiAliasing;
        if (aa == 0)
        {
            antyAliasing.value = 0;
        }
        else if (aa == 2)
        {
            antyAliasing.value = 1;
        }
        else if (aa == 4)
        {
            antyAliasing.value = 2;
        }
        else if (aa == 8)
        {
            antyAliasing.value = 3;
        }
    }

    /// <summary>
    /// Inverse of ReadAntyaliasing: for example, index 2 sets 4 samples, and an index outside 0 to
    /// 3 sets 0.
    /// </summary>
    public void SetAntyaliasing()
    {
        int aa = 0;
        if (antyAliasing.value == 0)
        {
            aa = 0;
        }
        else if (antyAliasing.value == 1)
        {
            aa = 2;
        }
        else if (antyAliasing.value == 2)
        {
            aa = 4;
        }
        else if (antyAliasing.value == 3)
        {
            aa = 8;
        }
        QualitySettings.antiAliasing = aa;
        Save();
    }

    private void ReadAmbientOcclusion()
    {
        // Reads the first effect in the main camera's post-process profile as ambient occlusion,
        // while SetAmbientOcclusion looks the effect up by type.
        bool isActive = Camera.main.gameObject.GetComponent<PostProcessVolume>().profile.settings[0].enabled.value;
        ambientOccluson.isOn = isActive;
    }

    public void SetAmbientOcclusion()
    {
        PostProcessProfile profile = Camera.main.gameObject.GetComponent<PostProcessVolume>().profile;
        bool isAmbientOcclusion = ambientOccluson.isOn;
        profile.TryGetSettings(out AmbientOcclusion ambientOcclusion);
        ambientOcclusion.enabled.value = isAmbientOcclusion;
        Save();
    }

    public void SetContrast()
    {
        PostProcessProfile profile = Camera.main.gameObject.GetComponent<PostProcessVolume>().profile;
        profile.TryGetSettings(out ColorGrading colorGrading);
        // The slider value is scaled by 3, so 0.5 becomes a contrast of 1.5.
        colorGrading.contrast.value = contrast.value * 3f;
        Save();
    }

    private void ReadVsync()
    {
        // Only counts 0 and 1 update the toggle; higher counts leave it as it was.
        int v = QualitySettings.vSyncCount;
        if (v == 0)
        {
            vSync.isOn = false;
        }
        else if (v == 1)
        {
            vSync.isOn = true;
        }
    }

    /// <summary>
    /// When on, this uses one vertical blank per frame.
    /// </summary>
    public void SetVsync()
    {
        if (vSync.isOn)
        {
            QualitySettings.vSyncCount = 1;
        }
        else
        {
            QualitySettings.vSyncCount = 0;
        }
        Save();
    }

    private void ReadTexturesQuality()
    {
        // masterTextureLimit counts skipped mip levels, so index 0 is full resolution, 1 is half
        // and 2 is quarter; the index is used directly as that limit.
        int limit = QualitySettings.masterTextureLimit;
        textures.value = limit;
    }

    public void SetTexturesQuality()
    {
        // No range check: the dropdown index becomes the limit as is.
        QualitySettings.masterTextureLimit = textures.value;
        Save();
    }
}
