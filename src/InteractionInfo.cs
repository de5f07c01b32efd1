/*
 * Shared per-frame interaction state. Each frame it records whether the pointer is over UI and
 * lets the EndInteract button close the current interaction when canEndInteraction allows. Other
 * scripts read and write its public flags and currentInteraction through the static instance.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using NaughtyAttributes;

public class InteractionInfo : MonoBehaviour
{
    // === UI SETTINGS ===
    [Header("Interaction Settings")]
    public bool isDragging = false;
    public bool overUI = false;
    public bool overSlotUI = false;
    public bool canInteract = false;
    public bool canEndInteraction = true;
    public GameObject interactionCamera;

    [Space(10)]
    public GameObject currentInteraction = null;
    // === END UI SETTINGS ===

    private CursorInteraction cursor;
    private NotificationInteraction notification;
    private ControllerSettings settings;
    
    public static InteractionInfo instance;

    void Awake() {
        instance = this;
    }

    void Start() {
        cursor = GetComponent<CursorInteraction>();
        notification = GetComponent<NotificationInteraction>();
        settings = ControllerSettings.instance;
    }

    void Update() {
        overUI = EventSystem.current.IsPointerOverGameObject();
        EndInteract();
    }

    void EndInteract() {
        if(currentInteraction == null) {
            return;
        }

        if(Input.GetButtonDown("EndInteract") && canEndInteraction) {
           // The Interactable's own EndInteraction runs first so it can tidy up; the field is then
           // cleared in case an override skipped base.
           currentInteraction.GetComponent<Interactable>().EndInteraction();
           currentInteraction = null;
        }
    }
}
