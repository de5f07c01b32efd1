/*
 * Decides whether a boss raid may start. A raid needs the current day to be past minDaysAmount and
 * at least daysToRaid days since the last raid, and ActiveRaid records the current day when it
 * returns true.
 */
using UnityEngine;

public class BossRaidManager : MonoBehaviour {
  [Header("Boss Raid Settings")]
  public int minDaysAmount = 2;
  public int daysToRaid = 2;

  private int? lastAttack = null;
  private DayNightCycle dayNightCycle;

  public static BossRaidManager instance;

  private void Awake() {
    instance = this;
  }

  void Start() {
    lastAttack = null;
    dayNightCycle = DayNightCycle.instance;
  }

  public bool ActiveRaid() {
    if (CheckRaid()) {
      lastAttack = dayNightCycle.day;
      return true;
    }

    return false;
  }

  private bool CheckRaid() {
    bool minDays = dayNightCycle.day > minDaysAmount;
    bool daysToAttack = CanAttack();

    if (minDays && daysToAttack) { return true; }
    return false;
  }

  private bool CanAttack() {
    if(lastAttack == null) { return true; }
    // With daysToRaid 2, a raid on day 5 allows the next one on day 7.
    if(dayNightCycle.day - lastAttack.Value >= daysToRaid) { return true; }
    return false;
  }
}
