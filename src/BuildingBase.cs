/*
 * Tracks one player camp: whether it is active, how long the player has spent inside it, and when
 * that time triggers a raid. Writing timeInsideBase past the raid time, which is attackTime scaled
 * by the gameplay profile multiplier, resets the timer, queues enemies on the required
 * RaidSpawner, clears the warning flag and refreshes built items. A coroutine repaints the status
 * lights once a second. The object registers with the save container on enable and unregisters on
 * destroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(RaidSpawner))]
public class BuildingBase : MonoBehaviour {

  public bool isActive = false;
  public int baseID;
  public float attackTime = 900f;

  public float targetAttackTime {
    get { return attackTime * GameplayProfileManager.instance.raidTimeMultiplier; }
  }

  public float radius;
  public GameObject grid;

  [HideInInspector] public bool useCertainEnemies;
  [HideInInspector] public int enemiesAmount = 5;

  private float _timeInsideBase = 0;
  public float timeInsideBase {
    get { return _timeInsideBase; }
    set {
      _timeInsideBase = value;

      // With attackTime 900 and multiplier 1, the write that reaches 900 starts the raid and the
      // counter restarts from 0, discarding any excess.
      if (_timeInsideBase >= targetAttackTime) {
        _timeInsideBase = 0;
        int amount = CalculateEnemiesAmount();
        raidSpawner.RefreshQueue(amount);
        showAttackNotification = false;
        BuildingMode.instance.RefreshBuiltItems();
      }
    }
  }

  private bool _showAttackNotification = false;
  public bool showAttackNotification {
    get { return _showAttackNotification; }
    set {
      // While raids are blocked the flag never changes, so the notification is never shown.
      if (GameplayProfileManager.instance.blockRaids) { return; }

      // The notification appears only on a false-to-true change.
      if (value && !_showAttackNotification) {
        BaseNotification.instance.ShowNotification();
      }
      _showAttackNotification = value;
    }
  }

  [Space(10)]
  public LightBase[] lights;

  private bool canActive = false;

  [HideInInspector] public RaidSpawner raidSpawner;

  private void Start() {
    CheckCanActive();
    raidSpawner = GetComponent<RaidSpawner>();
    Oxygen.instance.onOxygenChangedCallback += CheckCanActive;
    
    StartCoroutine(RefreshLighsCoroutine());
  }

  public void ActiveBase() {
    if (isActive || !canActive) { return; }

    isActive = true;

    Notification notifcation = Notification.instance;
    string text = LanguageManager.GetNotification("New camp discovered", 14);
    notifcation.AddNotification(text, notifcation.Hammer);
    CheckCampQuest();
  }

  private void CheckCanActive() {
    Oxygen oxygen = Oxygen.instance;
    float height = transform.position.y;
    float oxygen_height = oxygen.oxygenLevels[oxygen.currentLevel].height;

    if (height > oxygen_height) { canActive = true; }
    else { canActive = false; }
  }

  private void CheckCampQuest() {
    Subquest subquest = QuestCheck.GetCurrentSubquest();
    if (subquest == null) { return; }
    if (subquest.GetType() != typeof(SubquestCamp)) { return; }
    if (((SubquestCamp)subquest).base_id == baseID) {
      QuestCheck.SetSubquestDone();
    }
  }

  private IEnumerator RefreshLighsCoroutine() {
    while(true) {
      yield return new WaitForSeconds(1f);
      RefreshLights();
    }
  }

  private LightStatus GetStatus() {
    int time = (int)(targetAttackTime - timeInsideBase);

    // A queued raid outranks the timer; otherwise 180 or fewer whole seconds remaining shows the
    // warning light.
    if (raidSpawner.enemiesQueue.Count > 0) {
      return LightStatus.Attack;
    }else if (time <= 180) {
      return LightStatus.Soon;
    }

    return LightStatus.Normal;
  }

  private void RefreshLights() {
    if (!isActive) { return; }
    foreach(LightBase item in lights) {
      item.SetLight(GetStatus());
    }
  }

  private int CalculateEnemiesAmount() {

    if (useCertainEnemies) { return enemiesAmount; }

    // Day 10 gives 8 enemies, any day up to 7 gives the minimum of 5, and day 22 onward gives the
    // maximum of 20.
    int amount = DayNightCycle.instance.day - 2;
    amount = Mathf.Clamp(amount, 5, 20);
    Debug.Log("Liczba wrogów: " + amount);
    return amount;
  }

  private void OnEnable() {
    SaveSystemRefContainer.instance.AddToContainer(this);
  }

  private void OnDestroy() {
    SaveSystemRefContainer.instance.RemoveFromContainer(this);
    Oxygen.instance.onOxygenChangedCallback -= CheckCanActive;
  }
}
