/*
 * Scene singleton that drives saving and loading: it calls SaveData with paths from SaveManager,
 * shows a localized "Game Saved" notice, and keeps the destroyedItems and dugTrees lists that
 * SaveManager reads back. The static savePath carries a chosen save across a scene reload, and
 * Start applies it through SaveData.Load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Linq;

public class SaveSystem : MonoBehaviour
{
    public float lastSaveTime;

    [HideInInspector]
    public List<Item> allItems = new List<Item>();

    [HideInInspector]
    public List<Vector3> destroyedItems = new List<Vector3>();

    [HideInInspector]
    public List<Vector3> dugTrees = new List<Vector3>();

    /// <summary>
    /// Static, so the value survives the scene change started by LoadCoroutine.
    /// </summary>
    [HideInInspector]
    public static string savePath;

    public static SaveSystem instance;

    private void Awake()
    {
        instance = this;

        // Loads every Item asset from all Resources folders in Awake, before any Start runs.
        allItems = Resources.LoadAll("", typeof(Item)).Cast<Item>().ToList();
    }

    void Start()
    {
        if (savePath != null)
        {
            SaveData.Load(savePath);
        }
    }

    public void NewSave()
    {
        SaveData.Save(SaveManager.GeneratePath("save"), false, false);
        string notification = LanguageManager.GetNotification("Game Saved", 32);
        Notification.instance.AddNotification(notification, Notification.instance.Quest);

        // timeSinceLevelLoad restarts at zero with each scene load, and only manual saves update
        // lastSaveTime.
        lastSaveTime = Time.timeSinceLevelLoad;
    }

    public void OverwriteSave(string path)
    {
        SaveData.Save(path, true, false);
        string notification = LanguageManager.GetNotification("Game Saved", 32);
        Notification.instance.AddNotification(notification, Notification.instance.Quest);

        lastSaveTime = Time.timeSinceLevelLoad;
    }

    public void AutoSave()
    {
        string path = null;
        // An existing autosave file is overwritten in place, so repeated autosaves reuse one file;
        // otherwise a new numbered save is created and marked as an autosave.
        if (SaveManager.CheckAutosave(ref path))
        {
            SaveData.Save(path, true, true);
        }
        else
        {
            path = SaveManager.GeneratePath("save");
            SaveData.Save(path, false, true);
        }
        string notification = LanguageManager.GetNotification("Game Saved", 32);
        Notification.instance.AddNotification(notification, Notification.instance.Quest);
    }

    public void QuickAutoSave()
    {
        string path = null;
        // Same file choice as AutoSave, but through SaveData.QuickAutoSave and with no
        // notification.
        if (SaveManager.CheckAutosave(ref path))
        {
            SaveData.QuickAutoSave(path, true);
        }
        else
        {
            path = SaveManager.GeneratePath("save");
            SaveData.QuickAutoSave(path, false);
        }
    }

    public void LoadSave(string path)
    {
        // In the editor the save is applied in the current scene; in builds the path is stored and
        // the "Load" scene is loaded, and a SaveSystem starting after the switch reads it in
        // Start.
        if(Application.isEditor)
            SaveData.Load(path);
        else
        {
            savePath = path;
            StartCoroutine(LoadCoroutine());
        }
    }

    public void TakeScreenshot(string path)
    {
        StartCoroutine(ScreenshotCoroutine(path));
    }

    IEnumerator ScreenshotCoroutine(string path)
    {
        bool hasPuseMenu = PauseMenu.instance.pauseGUI.activeSelf;
        PauseMenu.instance.pauseGUI.SetActive(false);
        // Waiting for the end of the frame lets that frame render without the pause menu before
        // the capture.
        yield return new WaitForEndOfFrame();
        ScreenCapture.CaptureScreenshot(path);

        // The menu is shown again, and Resume called, only if it was open before the capture.
        if (hasPuseMenu)
        {
            PauseMenu.instance.pauseGUI.SetActive(true);
            PauseMenu.instance.Resume();
        }
    }

    IEnumerator LoadCoroutine()
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync("Load");
        // Activation is held back so the fade plays for 1.2 realtime seconds, unaffected by
        // timeScale, before the scene switches.
        operation.allowSceneActivation = false;
        FadeManager.instance.ShowFadeInEffect();

        yield return new WaitForSecondsRealtime(1.2f);
        operation.allowSceneActivation = true;
    }

}
