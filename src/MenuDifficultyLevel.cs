/*
 * Menu-side difficulty selector. SetDifficultyLevel writes the localised name into the bar text
 * and stores the level, whose setter fires onMenuDifficultyLevelChangedCallback. RefreshPlatform,
 * subscribed in Start, then tints the platform's emission. difficultyLocked switches between the
 * open and closed lockpad objects. A language change resets the selection to Normal.
 */
using UnityEngine;
using TMPro;

public class MenuDifficultyLevel : MonoBehaviour {
    [Header("Difficulty Level Bar")]
    public TextMeshProUGUI difficultyBarText;
    public MeshRenderer platformRenderer;
    public float intensity;
    [Header("Difficulty Level Lockpad")]
    public GameObject lockpad_open;
    public GameObject lockpad_close;

    public delegate void OnMenuDifficultyLevelChanged();
    public OnMenuDifficultyLevelChanged onMenuDifficultyLevelChangedCallback;

    /// <summary>
    /// The callback fires on every assignment, including when the value is unchanged.
    /// </summary>
    public DifficultyLevel currentDifficultyLevel {
        get { return _currentDifficultyLevel; }
        set {
            _currentDifficultyLevel = value;
            if(onMenuDifficultyLevelChangedCallback != null) onMenuDifficultyLevelChangedCallback.Invoke();
        }
    }
    DifficultyLevel _currentDifficultyLevel;

    public bool difficultyLocked {
        get { return _difficultyLocked; }
        set {
            _difficultyLocked = value;
            // Exactly one of the two lockpad objects is active after any assignment.
            if(_difficultyLocked) {
                lockpad_close.SetActive(true);
                lockpad_open.SetActive(false);
            } else {
                lockpad_close.SetActive(false);
                lockpad_open.SetActive(true);
            }
        }
    }

    bool _difficultyLocked;

    public static MenuDifficultyLevel instance;

    public Color blue = Color.white;
    public Color green = Color.white;
    public Color yellow = Color.white;
    public Color red = Color.white;

    void Awake() {
        instance = this;
    }

    void Start() {
        difficultyLocked = false;
        // This first call happens before RefreshPlatform is subscribed, so the explicit call below
        // is what lights the platform at start.
        SetDefaultDifficultyLevel();
        // Re-reading the name in the new language also sets the level back to Normal.
        VideoSettings.instance.onLanguageChangedCallback += SetDefaultDifficultyLevel;
        onMenuDifficultyLevelChangedCallback += RefreshPlatform;
        RefreshPlatform();
    }

    void RefreshPlatform() {
        switch(currentDifficultyLevel) {
            case DifficultyLevel.Peaceful:
                // Renderer.material gives this renderer its own material instance, so only this
                // platform changes. The colours default to white, so an unset colour gives plain
                // white scaled by intensity.
                platformRenderer.material.SetVector("_EmissionColor", blue * intensity);
                break;
            case DifficultyLevel.Easy:
                platformRenderer.material.SetVector("_EmissionColor", green * intensity);
                break;
            case DifficultyLevel.Normal:
                platformRenderer.material.SetVector("_EmissionColor", yellow * intensity);
                break;
            case DifficultyLevel.Hard:
                platformRenderer.material.SetVector("_EmissionColor", red * intensity);
                break;
            default:
                platformRenderer.material.SetVector("_EmissionColor", yellow * intensity);
                break;
        }
    }

    void SetDefaultDifficultyLevel() {
        SetDifficultyLevel(DifficultyLevel.Normal);
    }

    public void SetDifficultyLevel(DifficultyLevel difficultyLevel) {
        // An enum value outside the four cases keeps id 0.
        int id = 0;

        switch(difficultyLevel) {
            case DifficultyLevel.Peaceful:
                id = 97;
                break;
            case DifficultyLevel.Easy:
                id = 98;
                break;
            case DifficultyLevel.Normal:
                id = 99;
                break;
            case DifficultyLevel.Hard:
                id = 100;
                break;
        }

        // The id is looked up in the Menu language table; for Hard the bar shows "- " plus text
        // 100 plus " -".
        string diffName = LanguageManager.GetLangText(id, LangType.Menu);
        string text = "- " + diffName + " -";
        difficultyBarText.text = text;
        currentDifficultyLevel = difficultyLevel;
    }
}
