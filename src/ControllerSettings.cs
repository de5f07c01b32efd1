/*
 * Holds the gamepad flag and a switch that freezes or restores player control in one step. Setting
 * setInteractionFlags applies the change at once, using singletons cached in Start, so it must not
 * be set before Start has run. While useGamepad is on, Update keeps a UI element selected so
 * gamepad navigation always has a focus.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ControllerSettings : MonoBehaviour
{
    private bool _setInteractionFlags;

    public bool useGamepad;

    private PlayerController playerController;
    private PlayerInventoryNavigation navigationBar;
    private InteractionInfo interaction;
    private ThirdPersonCamera gameCamera;
    private PlayerIK playerIK;

    public bool setInteractionFlags
    {
        get
        {
            return _setInteractionFlags;
        }
        set
        {
            _setInteractionFlags = value;
            SetInteractionFlags();
        }
    }

    public static ControllerSettings instance;

    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        playerController = PlayerController.instance;
        navigationBar = PlayerInventoryNavigation.instance;
        interaction = InteractionInfo.instance;
        gameCamera = ThirdPersonCamera.instance;
        playerIK = PlayerIK.instance;
    }

    private void Update()
    {
        if (!useGamepad)
            return;

        EventSystem system =  EventSystem.current;

        if (system.currentSelectedGameObject == null)
            system.SetSelectedGameObject(system.firstSelectedGameObject);
    }

    private void SetInteractionFlags()
    {
        // Freezing stops movement, rotation, the slot bar, interaction and camera rotation, and
        // sets timeScale to 0, so anything waiting on scaled time stalls until release.
        if (_setInteractionFlags)
        {
            playerIK.activeIK = false;
            playerController.canMove = false;
            playerController.canRotate = false;
            navigationBar.canUseSlotBar = false;
            interaction.canInteract = false;
            gameCamera.canRotate = false;
            Time.timeScale = 0;
        }
        else
        {
            // Release restores the same flags and sets timeScale to 1, but leaves
            // playerIK.activeIK as it is. It then fires the slot-changed callback so slot
            // listeners update.
            playerController.canMove = true;
            playerController.canRotate = true;
            navigationBar.canUseSlotBar = true;
            interaction.canInteract = true;
            gameCamera.canRotate = true;
            Time.timeScale = 1;

            if (PlayerInventoryNavigation.instance.onSlotChangedCallback != null)
                PlayerInventoryNavigation.instance.onSlotChangedCallback.Invoke();
        }
    }
}
