/*
 * Stores game settings as JSON in settings.json under Unity's persistent data path. GetAllSettings
 * snapshots the current video and audio menu controls into a SettingsContainer. SaveGameSettings
 * serializes that container and overwrites the file with it. LoadGameSettings returns null when no
 * file exists yet.
 */
using System.IO;
using UnityEngine;

public static class SaveSettings 
{
    public static void SaveGameSettings(SettingsContainer data)
    {
        string filePath = Application.persistentDataPath + "/settings.json";
        string txt = JsonUtility.ToJson(data);
        // CreateText creates or empties the file, and the writer is closed before WriteAllText
        // reopens it.
        StreamWriter writer = File.CreateText(filePath);
        writer.Close();
        File.WriteAllText(filePath, txt);
    }

    public static SettingsContainer LoadGameSettings()
    {
        string filePath = Application.persistentDataPath + "/settings.json";
        if (!File.Exists(filePath))
        {
            return null;
        }
        string json = File.ReadAllText(filePath);
        return JsonUtility.FromJson<SettingsContainer>(json);
    }

    /// <summary>
    /// Needs both VideoSettings.instance and AudioSettings.instance; brightness is not set here and
    /// keeps its default.
    /// </summary>
    public static SettingsContainer GetAllSettings()
    {
        VideoSettings v = VideoSettings.instance;
        SettingsContainer container = new SettingsContainer();
        container.shadowsQuality = v.shadows.value;
        container.softShadows = v.softShadows.isOn;
        container.highQualityFog = v.highQualityFog.isOn;
        container.texturesQuality = v.textures.value;
        container.antyAliasing = v.antyAliasing.value;
        container.ambientOcclusion = v.ambientOccluson.isOn;
        container.vSync = v.vSync.isOn;
        container.contrast = v.contrast.value;
        container.language = v.language.value;

        AudioSettings a = AudioSettings.instance;

        container.music = a.sliderMusic.value;
        container.soundFX = a.sliderSfx.value;
        container.ambient = a.ambientSlider.value;
        return container;
    }
}
