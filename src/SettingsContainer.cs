/// <summary>
/// Serializable settings record written to and read from settings.json. The field initializers are
/// the defaults, and version is taken from SaveData.version when the object is created.
/// </summary>
[System.Serializable]
public class SettingsContainer 
{
    public string version = SaveData.version;
    public int shadowsQuality = 3;
    public int texturesQuality;
    public int antyAliasing = 1;
    public bool softShadows;
    public bool highQualityFog = true;
    public bool ambientOcclusion = true;
    public bool vSync = true;
    public float contrast;
    public float brightness;
    public float music = 0.45f;
    public float soundFX = 0.62f;
    public float ambient = 0.2f;
    public int language = 0;
}
