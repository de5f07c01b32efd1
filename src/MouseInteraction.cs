/*
 * Mouse targeting for interactables. Each frame, unless a gamepad is in use, a ray from the mouse
 * picks an object on layer 12, outlines it and puts its name in the cursor label. The target is
 * dropped whenever the ray misses, the pointer is over UI, an item is being dragged or interaction
 * is not allowed.
 */
using UnityEngine;
using static QuestData;

public class MouseInteraction : CheckInteraction
{
    private ControllerSettings settings;
    private InteractionInfo interactionInfo;
    private NotificationInteraction notification;
    void Start()
    {
        settings = ControllerSettings.instance;
        interactionInfo = InteractionInfo.instance;
        notification = GetComponent<NotificationInteraction>();
    }

    // Update is called once per frame
    void Update()
    {
        if (settings.useGamepad)
            return;

        CheckObject();
        Interact();        
    }

    private void CheckObject()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        // create a mask to select "Item" layer
        var layerMask = 1 << 12;

        // projectile from mouse position by ray
        if (Physics.Raycast(ray, out var hit, Mathf.Infinity, layerMask)
            && !interactionInfo.overUI && !interactionInfo.isDragging && ActiveManager.instance.CanInteract() )
        {
            // StartTargeting ignores the hit when it is already the current target, so the outline
            // and name are set once per new target.
            StartTargeting(hit.transform.gameObject);          
        }
        else
        {          
            EndTargeting();
        }
    }
    
    public void StartTargeting(GameObject target)
    {
        if (!target.HasComponent<Interactable>() || target == currentTarget || !ActiveManager.instance.CanInteract())
            return;

        EndTargeting();
        currentTarget = target;
        EnableOutline(target);

        Interactable interactable = target.GetComponent<Interactable>();     
        SetName(interactable);
    }

    void SetName(Interactable interactable)
    {
        string text = interactable.GetName();       
        // This is an exact type match, so classes derived from ChestInteraction do not get the
        // tag.
        if (interactable.GetType() == typeof(ChestInteraction))
        {
            ChestInteraction chest = (ChestInteraction)interactable;
            if (!string.IsNullOrEmpty(chest.tagChest) && chest.canSetTag)
            {
                // Example: a chest named "Chest" with tag "Seeds" shows "Chest (Seeds)".
                text += " (" + chest.tagChest + ")";
            }            
        }

        notification.SetText = text;
    }

    public override void EndTargeting()
    {
        base.EndTargeting();
        // A null text makes NotificationInteraction clear the cursor label on its next Update.
        notification.SetText = null;
    }
}
