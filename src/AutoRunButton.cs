/*
 * Toggles constant running from either a UI click or the AlwaysRun input of Rewired player 0, and
 * both paths go through SwitchMode. The autoRun property pushes each change straight into
 * PlayerController.constantRun. SetButtonColor then shows exactly one of the green or red lights
 * to match. LoadButton sets the state without playing the click sound.
 */
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;

public class AutoRunButton : MonoBehaviour, IPointerClickHandler
{
    public GameObject greenLight;
    public GameObject redLight;
    public GameObject selectedIcon;
    [Space(10)]
    public AudioClip clickSound;
    AudioSource audioSource;

    bool _autoRun;
    public bool autoRun
    {
        set
        {
            _autoRun = value;
            PlayerController.instance.constantRun = _autoRun;
        }
        get
        {
            return _autoRun;
        }
    }
    /// <summary>
    /// Looked up from Rewired on every access rather than cached.
    /// </summary>
    Player player { get { return ReInput.players.GetPlayer(0); } }

    public static AutoRunButton instance;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Shares the player's audio source for the click sound, so PlayerController.instance must
        // exist by the time Start runs.
        audioSource = PlayerController.instance.GetComponent<AudioSource>();
        SetButtonColor();
    }

    void Update()
    {
        if (player.GetButtonDown("AlwaysRun")) 
        {
            SwitchMode();
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        SwitchMode();
    }

    void SwitchMode()
    {
        if (clickSound != null)
        {
            audioSource.PlayOneShot(clickSound);
        }
        autoRun = !autoRun;
        SetButtonColor();
    }

    void SetButtonColor()
    {
        DisableColors();
        if (autoRun)
        {
            greenLight.SetActive(true);
        }
        else 
        {
            redLight.SetActive(true);
        }
    }

    void DisableColors()
    {
        greenLight.SetActive(false);
        redLight.SetActive(false);
    }

    public void LoadButton(bool value)
    {
        autoRun = value;
        SetButtonColor();
    }
}
