/*
 * Counts gathering actions (trees cut and dug, mushrooms, scrap, electroscrap, herbs) and unlocks
 * a Steam achievement when a counter is set at or over its threshold. Each setter calls
 * UnlockAchievement, which does nothing while GameInfoManager.blockAchievements is set or Steam
 * isn't initialized. GetStatsData and LoadStatsData copy the counters to and from a StatsData
 * object. Loading goes through the setters, so restored counts already past a threshold trigger
 * their unlock again.
 */
using UnityEngine;

public class AchievementsManager : MonoBehaviour
{
  private int _cutTrees = 0;
  private int _dugTrees = 0;
  private int _collectedMushrooms = 0;
  private int _collectedScrap = 0;
  private int _collectedElectroscrap = 0;
  private int _collectedHerbs = 0;
  /// <summary>
  /// Set in Awake to the instance that woke last, giving other code a static handle.
  /// </summary>
  public static AchievementsManager instance;

  public int cutTrees
  {
    get
    {
      return _cutTrees;
    }
    set
    {
      _cutTrees = value;
      // The test is >= rather than ==, so every assignment at or above 20 calls UnlockAchievement,
      // not only the one that crosses the threshold.
      if (_cutTrees >= 20)
      {
        // Unlock achievement
        UnlockAchievement("ACH_CUT_20_TREES");
      }
    }
  }
  public int dugTrees
  {
    get
    {
      return _dugTrees;
    }
    set
    {
      _dugTrees = value;
      if (_dugTrees >= 10)
      {
        // Unlock achievement
        UnlockAchievement("ACH_10_DIG");
      }
    }
  }
  public int collectedMushrooms
  {
    get
    {
      return _collectedMushrooms;
    }
    set
    {
      _collectedMushrooms = value;
      if (_collectedMushrooms >= 10)
      {
        // Unlock achievement
        UnlockAchievement("ACH_COLLECT_10_MUSHROOMS");
      }
    }
  }
  public int collectedScrap
  {
    get
    {
      return _collectedScrap;
    }
    set
    {
      _collectedScrap = value;
      if (_collectedScrap >= 50)
      {
        // Unlock achievement
        UnlockAchievement("ACH_COLLECT_50_SCRAP");
      }
    }
  }

  public int collectedElectroscrap
  {
    get
    {
      return _collectedElectroscrap;
    }
    set
    {
      _collectedElectroscrap = value;
      if (_collectedElectroscrap >= 50)
      {
        // Unlock achievement
        UnlockAchievement("ACH_COLLECT_50_ELECTROSCRAP");
      }
    }
  }
  public int collectedHerbs
  {
    get
    {
      return _collectedHerbs;
    }
    set
    {
      _collectedHerbs = value;
      if (_collectedHerbs >= 10)
      {
        // Unlock achievement
        UnlockAchievement("ACH_COLLECT_10_HERBS");
      }
    }
  }

  void Awake()
  {
    instance = this;
  }

  void Start()
  {

  }

  /// <summary>
  /// statName is the Steam achievement API name, passed unchanged to SetAchievement.
  /// </summary>
  public void UnlockAchievement(string statName)
  {
    if (GameInfoManager.blockAchievements)
    {
      return;
    }
    if (!SteamManager.Initialized)
    {
      return;
    }
    // SetAchievement changes only the local stats. StoreStats then sends them to Steam.
    Steamworks.SteamUserStats.SetAchievement(statName);
    Steamworks.SteamUserStats.StoreStats();
  }

  public StatsData GetStatsData()
  {
    StatsData data = new StatsData();
    data.cutTrees = cutTrees;
    data.dugTrees = dugTrees;
    data.collectedScrap = collectedScrap;
    data.collectedElectroscrap = collectedElectroscrap;
    data.collectedMushrooms = collectedMushrooms;
    data.collectedHerbs = collectedHerbs;
    return data;
  }

  public void LoadStatsData(StatsData data)
  {
    // Assigns through the properties, not the backing fields, so each threshold is checked again
    // as the save loads.
    cutTrees = data.cutTrees;
    dugTrees = data.dugTrees;
    collectedScrap = data.collectedScrap;
    collectedElectroscrap = data.collectedElectroscrap;
    collectedMushrooms = data.collectedMushrooms;
    collectedHerbs = data.collectedHerbs;
  }
}
