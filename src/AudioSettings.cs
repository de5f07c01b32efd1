using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Audio settings page: the music, effects and ambient sliders set the mixer volumes and are kept in
/// settings.json with the video settings.
/// </summary>
public class AudioSettings : MonoBehaviour
{
    public Slider sliderMusic;
    public Slider sliderSfx;
    public Slider ambientSlider;

    [Space(10)]
    public AudioMixer audioMixer;

    public static AudioSettings instance;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Applies the slider values without saving; VideoSettings has already restored them from the file.
    /// </summary>
    void Start()
    {
        ApplyVolumes();
    }

    // Called by the sliders' value-changed events.
    public void SetVolume()
    {
        ApplyVolumes();
        SaveSettings.SaveGameSettings(SaveSettings.GetAllSettings());
    }

    void ApplyVolumes()
    {
        audioMixer.SetFloat("Music", ToDecibel(sliderMusic.value));
        audioMixer.SetFloat("SFX", ToDecibel(sliderSfx.value));
        audioMixer.SetFloat("Ambient", ToDecibel(ambientSlider.value));
    }

    /// <summary>
    /// Slider 0..1 to mixer decibels: 1 is 0 dB, 0.5 about -6 dB, 0 is -80 dB (silence).
    /// </summary>
    float ToDecibel(float value)
    {
        return Mathf.Log10(Mathf.Max(value, 0.0001f)) * 20f;
    }
}
