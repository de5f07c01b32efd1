/*
 * Keeps the chosen difficulty in a static field, so it survives scene loads, and mirrors it into a
 * dropdown. Setting currentDifficultyLevel pushes the value to the dropdown and fires
 * OnDifficultyLevelChangeCallback, but only while an instance exists. Otherwise the value is just
 * stored and Start syncs it later. Dropdown indices map Peaceful 0, Easy 1, Normal 2, Hard 3 in
 * both directions.
 */
using UnityEngine;
using TMPro;

public class GameplayManager : MonoBehaviour
{
    public TMP_Dropdown difficultyLevelDropdown;

    static DifficultyLevel _currentDifficultyLevel = DifficultyLevel.Normal;
    public static DifficultyLevel currentDifficultyLevel
    {
        get { return _currentDifficultyLevel; }
        set
        {
            _currentDifficultyLevel = value;
            RefreshDifficultyLevel();
        }
    }

    public static bool isLocked = false;
    public static string playerName = "ScrapGuy";

    public static GameplayManager instance;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        RefreshDifficultyLevel();
        ReadDifficultyLevel();
    }

    /// <summary>
    /// Does nothing before an instance exists; the callback belongs to the instance, so subscribers
    /// of a replaced instance are no longer notified.
    /// </summary>
    public static void RefreshDifficultyLevel()
    {
        if (instance == null) { return; }

        instance.ReadDifficultyLevel();
        instance.OnDifficultyLevelChangeCallback?.Invoke();
    }

    void ReadDifficultyLevel()
    {
        // Unknown levels show as Normal (index 2).
        int index = 0;

        switch (currentDifficultyLevel)
        {
            case DifficultyLevel.Peaceful:
                index = 0;
                break;
            case DifficultyLevel.Easy:
                index = 1;
                break;
            case DifficultyLevel.Normal:
                index = 2;
                break;
            case DifficultyLevel.Hard:
                index = 3;
                break;
            default:
                index = 2;
                break;
        }

        // Set without notify, so updating the dropdown doesn't raise its value-changed event.
        difficultyLevelDropdown.SetValueWithoutNotify(index);
    }

    public void SetDifficultyLevel()
    {
        // Out-of-range values fall back to Normal; every assignment goes through the setter and
        // notifies subscribers, even if the level is unchanged.
        switch (difficultyLevelDropdown.value)
        {
            case 0:
                currentDifficultyLevel = DifficultyLevel.Peaceful;
                break;
            case 1:
                currentDifficultyLevel = DifficultyLevel.Easy;
                break;
            case 2:
                currentDifficultyLevel = DifficultyLevel.Normal;
                break;
            case 3:
                currentDifficultyLevel = DifficultyLevel.Hard;
                break;
            default:
                currentDifficultyLevel = DifficultyLevel.Normal;
                break;
        }
    }

    public delegate void OnDifficultyLevelChange();
    public OnDifficultyLevelChange OnDifficultyLevelChangeCallback;
}
