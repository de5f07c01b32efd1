/*
 * Gamepad-driven targeting. When the gamepad is in use, each frame finds the nearest collider on
 * layer 12 within interactionDistance of the player, targets it, and then runs the inherited
 * Interact. Targeting enables the outline and puts the target's name in the interaction
 * notification, and ending targeting clears both. The current target is dropped when nothing is
 * around, when an interaction is open, or when canInteract is false.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using NaughtyAttributes;

public class GamepadInteraction : CheckInteraction {
    private ControllerSettings settings;
    private InteractionInfo interactionInfo;
    private NotificationInteraction notification;
    private Transform player;

    public static GamepadInteraction instance;

    void Awake() {
        instance = this;
    }

    void Start() {
        settings = ControllerSettings.instance;
        interactionInfo = InteractionInfo.instance;
        notification = GetComponent<NotificationInteraction>();
        player = PlayerController.instance.transform;
    }

    void Update() {
        if(!settings.useGamepad) {
            return;
        }

        GetClosestInteractionItem();
        Interact();
    }

    class DistanceObject {
        public float distance;
        public GameObject ob;

        public DistanceObject(float _distance, GameObject _ob) {
            distance = _distance;
            ob = _ob;
        }

    }

    void GetClosestInteractionItem() {
        // Bit mask for layer index 12 only.
        LayerMask mask = 1<<12;
        Collider[] itemsAround = Physics.OverlapSphere(player.position, interactionDistance, mask);
        
        if(itemsAround.Length == 0 || interactionInfo.currentInteraction != null || !InteractionInfo.instance.canInteract) {
            EndTargeting();
            return;
        }

        List<DistanceObject> distanceObjects = new List<DistanceObject>();
        foreach(var item in itemsAround) {
            // Distance is measured to each collider's transform position, not to its surface as in
            // CalculateDistance.
            DistanceObject ob = new DistanceObject(
                Vector3.Distance(player.position, item.transform.position),
                item.gameObject
            );
            distanceObjects.Add(ob);
        }

        GameObject closestObject = distanceObjects.OrderBy(x => x.distance).Select(x => x.ob).First();
        StartTargeting(closestObject);
    }

    public void StartTargeting(GameObject target) {
        // Re-selecting the same target returns early, so the outline and text are not reset every
        // frame.
        if(!target.HasComponent<Interactable>() || target == currentTarget || !InteractionInfo.instance.canInteract) {
            return;
        }

        // The previous target is released before the new one is stored, so its outline and window
        // are turned off.
        EndTargeting();
        currentTarget = target;
        EnableOutline(target);

        Interactable interactable = target.GetComponent<Interactable>();
        notification.SetText = interactable.GetName();
    }

    public override void EndTargeting() {
        base.EndTargeting();
        notification.SetText = null;
    }
}
