/*
 * Lets the player sleep through the night: interacting once the clock has reached dusk fades the
 * screen, jumps time to early morning, optionally restores health, refreshes spawners and
 * vegetation, and autosaves after the day counter advances. Earlier in the day it only shows a
 * notification. Both branches end the interaction at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BedInteraction : Interactable {
    public Texture icon;
    public bool renewHealth;
    
    void Start() {
        
    }
    
    public override void Interaction() {
        base.Interaction();

        if(!CheckTime()) {
            ShowNotification();
            EndInteraction();
            return;
        }
  
        FadeManager.instance.ShowFullFade();
        // Invoked by name after 0.5 s so the clock jump happens behind the fade; renaming
        // SleepToDawn breaks this silently.
        Invoke("SleepToDawn", 0.5f);
        EndInteraction();
    }

    public override void EndInteraction()
    {
        base.EndInteraction();
    }
    
    bool CheckTime() {
        if(DayNightCycle.instance.currentTime >= DayNightCycle.startDuskTime) {
            return true;
        } else {
            return false;
        }
    }

    void RenewPlayerHealth() {
        if(renewHealth) {
            PlayerStats.instance.currentHealth = PlayerStats.instance.maxHealth;
        }
    }

    void SleepToDawn() {
        int currentDay = DayNightCycle.instance.day;
        DayNightCycle.instance.currentTime = 0.11f;
        RenewPlayerHealth();
        SpawnerManager.instance.RefreshSpawners();
        VegetationManager.instance.RefreshVegetation();

        StartCoroutine(SaveCoroutine(currentDay));
    }

    /// <summary>
    /// Waits frame by frame until the day number exceeds the one read before the clock jump, then
    /// autosaves.
    /// </summary>
    IEnumerator SaveCoroutine(int currentDay) {
        int day = DayNightCycle.instance.day;
        do {
            yield return new WaitForEndOfFrame();
            day = DayNightCycle.instance.day;
        } while (day <= currentDay);

        CreateAutosave();
    }

    void ShowNotification() {
        string notification = LanguageManager.GetNotification("You can't sleep now!", 15);
        Notification.instance.AddNotification(notification, icon);
    }

    void CreateAutosave() {
        SaveSystem.instance.AutoSave();
    }
}
