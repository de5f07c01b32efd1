/*
 * The main-menu controller, reached through instance. Start shows the prologue window, sets the
 * cursor and fades the music in over 4 s. Each of the three load methods sets SaveSystem.savePath
 * (the newest save, null, or a chosen file), stops running coroutines, fades the music out over 1
 * s, swaps to the loading UI and lets MenuLoad load the scene. The other methods switch which
 * panel and settings tab is shown, and GenerateLoadMenu rebuilds the save list.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour {

    public GameObject mainUI;
    public GameObject loadingUI;

    [Header("Settings")]
    public GameObject settingsMenu;

    [Space(10)]
    public GameObject videoSettings;
    public GameObject controlSettings;
    public GameObject audioSettings;

    [Header("Main Menu")]
    public GameObject mainMenu;
    public GameObject loadMenu;

    [Space(10)]
    public RawImage imagePreview;
    public Animator savePreviewAnimator;
    public AspectRatioFitter aspectRatioFitter;

    public AudioSource musicSource;

    [Header("Load Menu")]
    public Transform slotParent;
    public GameObject slotPrefab;

    [Header("Prologue Window")]
    public GameObject prologue_window;

    MenuLoad menuLoad;

    [Space(10)]
    public Texture2D menuCursor;

    public static MenuManager instance;

    void Awake()
    {
        // instance is set in Awake so that LoadSlotMenu and MenuOption can reach it from their own
        // Start and pointer handlers.
        instance = this;
    }

    void Start()
    {
        prologue_window.SetActive(true);
        // The hotspot (15, 9) is the click point in cursor-texture pixels.
        Cursor.SetCursor(menuCursor, new Vector2(15, 9), CursorMode.Auto);
        // MenuLoad has to sit on the same GameObject.
        menuLoad = GetComponent<MenuLoad>();

        StartCoroutine(PlayMusic(4f));
    }

    public void LoadGame()
    {
        // The newest save is loaded; with none the path is null and the game scene starts fresh.
        SaveSystem.savePath = SaveManager.GetLastSavePath();

        // The fade-in may still be running; it would raise the music again.
        StopAllCoroutines();
        StartCoroutine(EndMusic(1f));

        mainUI.SetActive(false);
        prologue_window.SetActive(false);
        loadingUI.SetActive(true);

        menuLoad.LoadGame();
    }

    public void LoadNewGame()
    {
        // This is the same sequence as LoadGame, but with no save path.
        SaveSystem.savePath = null;

        StopAllCoroutines();
        StartCoroutine(EndMusic(1f));

        mainUI.SetActive(false);
        prologue_window.SetActive(false);
        loadingUI.SetActive(true);

        menuLoad.LoadGame();
    }

    public void LoadGame(string path)
    {
        // The path comes from the LoadSlotMenu row that was clicked.
        SaveSystem.savePath = path;

        StopAllCoroutines();
        StartCoroutine(EndMusic(1f));

        mainUI.SetActive(false);
        prologue_window.SetActive(false);
        loadingUI.SetActive(true);

        menuLoad.LoadGame();
    }

    public void Settings()
    {
        // Settings opens on the video tab after every panel and tab is hidden.
        HideSubMenu();
        HideSubSettings();

        settingsMenu.SetActive(true);
        videoSettings.SetActive(true);
    }

    public void Load()
    {
        HideSubMenu();
        // The list is rebuilt each time it opens, so new or deleted saves show up.
        GenerateLoadMenu();

        loadMenu.SetActive(true);
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    void HideSubMenu()
    {
        mainMenu.SetActive(false);
        loadMenu.SetActive(false);
        settingsMenu.SetActive(false);
    }

    public void Back()
    {
        HideSubMenu();
        mainMenu.SetActive(true);
    }

    void HideSubSettings()
    {
        videoSettings.SetActive(false);
        audioSettings.SetActive(false);
        controlSettings.SetActive(false);
    }

    public void VideoMenu()
    {
        HideSubSettings();
        videoSettings.SetActive(true);
    }

    public void ControlMenu()
    {
        HideSubSettings();
        controlSettings.SetActive(true);
    }

    public void AudioMenu()
    {
        HideSubSettings();
        audioSettings.SetActive(true);
    }

    public void GenerateLoadMenu()
    {
        List<DataContainer> saveList = SaveManager.GetSaveList();

        // Old rows are removed before new ones are made, so repeated calls do not pile up
        // duplicates.
        AllObjects.DestroyInsideParent(slotParent);

        for (int i = 0; i < saveList.Count; i++)
        {
            // Passing false keeps the prefab's local layout under slotParent instead of its world
            // position.
            GameObject createdSlot = Instantiate(slotPrefab, slotParent, false);

            LoadSlotMenu loadSlotMenu = createdSlot.GetComponent<LoadSlotMenu>();

            // The index passed is 1-based.
            loadSlotMenu.SetDescription(i + 1, saveList[i]);

            loadSlotMenu.path = saveList[i].saveInfo.path;
            loadSlotMenu.imagePath = saveList[i].saveInfo.imagePath;
        }
    }

    #region Music

    IEnumerator PlayMusic(float time)
    {
        float elapsedTime = 0;

        while(elapsedTime < time)
        {
            // SmoothStep eases the volume from 0 to 1. Two seconds into the 4 s fade, the volume
            // is 0.5.
            float progress = Mathf.SmoothStep(0, 1, elapsedTime / time);

            musicSource.volume = progress;

            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator EndMusic(float time)
    {
        float elapsedTime = 0;

        while(elapsedTime < time)
        {
            // The reversed bounds fade the volume from 1 toward 0, starting at 1 whatever the
            // current volume is.
            float progress = Mathf.SmoothStep(1, 0, elapsedTime / time);

            musicSource.volume = progress;

            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }

    #endregion
}
