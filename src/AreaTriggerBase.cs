/*
 * Adds attack-countdown behaviour for base areas on top of marker activation. The countdown is
 * targetAttackTime minus timeInsideBase, cut to whole seconds. While a collider stays inside an
 * active base, the trigger advances that timer and shows or hides the countdown. It also spawns
 * from the raid queue each frame. Entering sets the console's current base and, if the player has
 * oxygen, activates the base once; leaving clears the base and the countdown display.
 * Initialization runs in Start, so buildingBase is set before Update reads it.
 */
using UnityEngine;

public class AreaTriggerBase : AreaTrigger
{
    BuildingBase buildingBase;
    int time;

    void Start()
    {
        Initialization();
    }

    void Initialization()
    {
        buildingBase = GetComponentInChildren<BuildingBase>();
        time = (int)(buildingBase.targetAttackTime - buildingBase.timeInsideBase);

        GameplayManager.instance.OnDifficultyLevelChangeCallback += RefreshAfterDifficultyLevelChange;
    }

    void Update()
    {
        time = (int)(buildingBase.targetAttackTime - buildingBase.timeInsideBase);

        // Once fewer than 180 seconds remain, the timer keeps running every frame even with nobody
        // inside. Above that it only advances in OnTriggerStay. For example, target 300 and inside
        // 100 gives 200, so the time counts only while inside.
        if (time < 180) buildingBase.timeInsideBase += Time.deltaTime;
    }

    /// <summary>
    /// The console's current base is set before the marker and oxygen checks, so it is set even
    /// when activation is refused.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        ConsoleManager.instance.currentBase = buildingBase;

        if (mapMarker == null) return;

        if (!Oxygen.instance.hasOxygen())
        {
            Debug.Log("Brak tlenu!");
            return;
        }

        if (mapMarker.isActive) return;

        AchievementsManager.instance.UnlockAchievement("ACH_FIRST_BASE");
        buildingBase.ActiveBase();
        mapMarker.isActive = true;
    }

    void OnTriggerStay(Collider other)
    {
        if (!mapMarker.isBase) return;

        if (buildingBase.isActive)
        {
            if (!GameplayProfileManager.instance.blockRaids)
            {
                // Counting time
                if (time >= 180) buildingBase.timeInsideBase += Time.deltaTime;

                // The cast truncates, so this holds for the whole second in which 185 to 185.99
                // seconds remain.
                if (time == 185) buildingBase.showAttackNotification = true;   // NOTIFICATION

                // The countdown is shown only in the last 180 seconds; otherwise it is hidden each
                // frame.
                if (time <= 180)
                {
                    BaseNotification.instance.ShowTime(buildingBase, time);
                }
                else
                {
                    BaseNotification.instance.HideTime();
                }
            }
        }

        // The spawner is drained while anything stays in the trigger, whether or not the base is
        // active or raids are blocked.
        if (buildingBase.raidSpawner.enemiesQueue.Count != 0) buildingBase.raidSpawner.SpawnFromQueue();
    }

    void CountTime()
    {
        
    }

    /// <summary>
    /// Subscribed in Initialization so that blocking raids mid-game hides a countdown that is
    /// already on screen.
    /// </summary>
    void RefreshAfterDifficultyLevelChange()
    {
        if(GameplayProfileManager.instance.blockRaids) BaseNotification.instance.HideTime();
    }

    void OnTriggerExit(Collider other)
    {
        BaseNotification.instance.HideTime();
        ConsoleManager.instance.currentBase = null;
    }
}
