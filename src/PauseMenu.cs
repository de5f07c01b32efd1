using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// In-game pause menu: Escape opens and closes it, and time stands still while it is open.
/// </summary>
public class PauseMenu : MonoBehaviour
{
    public GameObject pauseGUI;

    [Header("Save Preview")]
    public Animator savePreviewAnimator;
    public AspectRatioFitter aspectRatioFitter;

    [HideInInspector]
    public bool pause;

    private float timeScaleBeforePause = 1f;
    // Whether an interaction stood open at the end of the last frame: the Escape that ends it
    // (InteractionInfo's EndInteract) does not pause, as PlayerMenu opens over none either.
    private bool interacting;

    public static PauseMenu instance;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !interacting)
        {
            if (pause) Resume();
            else Pause();
        }
    }

    void LateUpdate()
    {
        interacting = InteractionInfo.instance.currentInteraction != null;
    }

    public void Pause()
    {
        pause = true;
        // Kept so resuming over an open player menu leaves time stopped.
        timeScaleBeforePause = Time.timeScale;
        Time.timeScale = 0f;
        pauseGUI.SetActive(true);
        // The save and load lists of the menu are rebuilt from the saves on disk.
        SaveMenu.instance.GenerateSaveMenu();
        LoadMenu.instance.GenerateLoadMenu();
    }

    public void Resume()
    {
        pause = false;
        Time.timeScale = timeScaleBeforePause;
        pauseGUI.SetActive(false);
        savePreviewAnimator.SetBool("Show", false);
        // The console is only open while paused.
        ConsoleManager.instance.HideConsole();
    }
}
