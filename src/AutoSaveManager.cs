/*
 * Saves the game automatically after a new day or a teleport, checking game state first and
 * writing the file on a background thread. NextDayAutoSave waits a second and keeps retrying every
 * second until the checks pass, while TeleportAutoSave tries once and drops the save if refused.
 * Both share the 30-second throttle kept in lastAutoSaveTime, which Save resets.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class AutoSaveManager : MonoBehaviour
{
    /// <summary>
    /// Level time of the last autosave; because it starts at 0, the first autosave is allowed only
    /// after 30 seconds of level time.
    /// </summary>
    public float lastAutoSaveTime;
    public static AutoSaveManager instance;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
    }

    public void NextDayAutoSave()
    {
        StartCoroutine(AutoSaveNextDayCoroutine());
    }

    private IEnumerator AutoSaveNextDayCoroutine()
    {
        yield return new WaitForSeconds(1);

        if (CanSaveGameAfterNextDay())
        {
            Save();
            Debug.Log("Game Saved!");
        }
        else
        {
            // Refused: try again a second later, so the save happens once the player is out of
            // danger, interaction and chase.
            StartCoroutine(AutoSaveNextDayCoroutine());
        }
    }

    private bool CanSaveGameAfterNextDay()
    {
        // A time scale at or below 0.1 is treated as paused.
        if (Time.timeScale <= 0.1f)
        {
            return false;
        }

        PlayerStats playerStats = PlayerStats.instance;

        if (playerStats.currentHealth <= 5 || playerStats.currentHunger <= 5 || playerStats.currentOxygen <= 5)
        {
            return false;
        }

        if (InteractionInfo.instance.currentInteraction != null)
        {
            return false;
        }

        if (SpawnerManager.instance.chasingEnemies.Count > 0)
        {
            return false;
        }

        if (!LastSaveTime())
        {
            return false;
        }

        return true;
    }

    public void TeleportAutoSave()
    {
        if (CanSaveGameAfterTeleport())
        {
            Save();
        }
    }

    private bool CanSaveGameAfterTeleport()
    {
        if (Time.timeScale <= 0.1f)
        {
            return false;
        }

        PlayerStats playerStats = PlayerStats.instance;

        if (playerStats.currentHealth <= 5 || playerStats.currentHunger <= 5 || playerStats.currentOxygen <= 5)
        {
            return false;
        }

        if (!LastSaveTime())
        {
            return false;
        }

        return true;
    }

    private void Save()
    {
        DataContainer data;
        string path = null;

        if (SaveManager.CheckAutosave(ref path))
        {
            data = SaveData.QuickAutoSave(path, true);
        }
        else
        {
            path = SaveManager.GeneratePath("save");
            data = SaveData.QuickAutoSave(path, false);
        }

        // The container is built on the main thread; only the JSON conversion and the file writing
        // run on the new thread.
        System.Threading.Thread saveBackgroundthread = new System.Threading.Thread(() => SaveInBackground(path, data));
        saveBackgroundthread.Start();

        // Stamped when the write starts, not when it ends, so the throttle counts from the save
        // request.
        lastAutoSaveTime = Time.timeSinceLevelLoad;

        string message = LanguageManager.GetNotification("Game Saved", 32);
        Notification.instance.AddNotification(message, Notification.instance.Quest);
    }


    private void SaveInBackground(string path, DataContainer data)
    {
        try
        {
            string json = JsonUtility.ToJson(data);

            File.CreateText(path).Close();

            File.WriteAllText(path, json);
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
            Debug.Log("AutoSave Error!");
        }
    }



    private bool LastSaveTime()
    {
        // Example: a last save at 100 and a current time of 125 gives 25, which is refused; at 131
        // it gives 31, which passes.
        if (Time.timeSinceLevelLoad - lastAutoSaveTime > 30)
        {
            return true;   
        }

        return false;
    }
}
