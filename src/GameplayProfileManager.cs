/*
 * Picks one DifficultyLevelAsset preset for GameplayManager.currentDifficultyLevel and exposes its
 * values as read-only properties. RefreshProfile runs in Start and again on every difficulty
 * change callback, so the properties follow the level without callers caching anything. When no
 * preset has been chosen, or the chosen slot is empty, currentProfile falls back to
 * defaultProfile.
 */
using UnityEngine;

public class GameplayProfileManager : MonoBehaviour
{
    [Header("Difficulty Levels")]
    public DifficultyLevelAsset peaceful;
    public DifficultyLevelAsset easy;
    public DifficultyLevelAsset normal;
    public DifficultyLevelAsset hard;

    [Header("Default Difficulty Level")]
    public DifficultyLevelAsset defaultProfile;
    DifficultyLevelAsset _currentProfile;

    public DifficultyLevelAsset currentProfile
    {
        get
        {
            // Unity's null check also treats a destroyed asset as null; defaultProfile must be
            // assigned or the properties below throw.
            if(_currentProfile == null)
            {
                return defaultProfile;
            }

            return _currentProfile;
        }
        set
        {
            _currentProfile = value;
        }
    }

    [Space(10)]
    [Header("Custom Difficulty Level")]
    public bool useCustomProfile;

    [Header("Raid Settings")]
    public bool customBlockRaids;

    [Header("Player Stats")]
    public float customHungerTimeMultiplier = 1f;
    public float customOxygenTimeMultiplier = 1f;

    [Header("Fight Stats")]
    public float customDamageTakenMultiplier = 1f;
    public float customRaidTimeMultiplier = 1f;
    public float customSpawnTime = 5f;

    /// <summary>
    /// Each property reads through currentProfile on every access, so a profile change shows up on
    /// the next read.
    /// </summary>
    public float hungerTimeMultiplier { get { return currentProfile.hungerTimeMultiplier; } }
    public float oxygenTimeMultiplier { get { return currentProfile.oxygenTimeMultiplier; } }

    public float damageTakenMultiplier { get { return currentProfile.damageTakenMultiplier; } }
    public float raidTimeMultiplier { get { return currentProfile.raidTimeMultiplier; } }
    public float spawnTime { get { return currentProfile.spawnTime; } }

    public bool blockRaids { get { return currentProfile.blockRaids; } }

    public static GameplayProfileManager instance;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        // Subscribes in Start, relying on GameplayManager.instance being set in its Awake; the
        // level chosen before the scene loaded may have been announced before this Start.
        GameplayManager.instance.OnDifficultyLevelChangeCallback += RefreshProfile;
        RefreshProfile();
    }

    private void RefreshProfile()
    {
        // An empty inspector slot stores null, so Hard with hard unassigned yields
        // defaultProfile's values.
        switch (GameplayManager.currentDifficultyLevel)
        {
            case DifficultyLevel.Peaceful:
                currentProfile = peaceful;
                break;
            case DifficultyLevel.Easy:
                currentProfile = easy;
                break;
            case DifficultyLevel.Normal:
                currentProfile = normal;
                break;
            case DifficultyLevel.Hard:
                currentProfile = hard;
                break;
            default:
                currentProfile = normal;
                break;
        }
    }
}
