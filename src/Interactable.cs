/*
 * Base for interactable objects. Interaction records this object as InteractionInfo's current
 * interaction and EndInteraction clears it, so overrides need to call base.
 */
using UnityEngine;

public class Interactable : MonoBehaviour, IName {
    public InteractableItem interactableItem;

    public virtual void Interaction() {
        InteractionInfo.instance.currentInteraction = gameObject;
    }

    public virtual void EndInteraction() {
        InteractionInfo.instance.currentInteraction = null;
    }

    /// <summary>
    /// Falls back to the GameObject's name when there is no InteractableItem.
    /// </summary>
    public virtual string GetName() {
        if(interactableItem != null) {
            return interactableItem.GetName();
        }
        else {
            return name;
        }
    }
}
