/*
 * Holds the current interaction target and drives it. While a target is set, any IShow window on
 * it is shown. Pressing Interact with the character menu closed triggers its Interactable once the
 * player is in range. Range is measured to the nearest point of the target's collider bounds, with
 * an extra sphere test for cut and mine targets, and a failed check posts a "Too Far!"
 * notification. Subclasses assign currentTarget, and EndTargeting turns off the outline and window
 * and clears it.
 */
using UnityEngine;

public class CheckInteraction : MonoBehaviour {
    public float interactionDistance = 3f;
    public GameObject currentTarget; // to interact 

    public void Interact() {
        if(currentTarget == null || !ActiveManager.instance.CanInteract()) {
            return;
        }

        // ShowWindow is called on every Interact call while a target is held, not only once.
        if(currentTarget.GetComponent<IShow>() != null) {// show window with IShow interface
            currentTarget.GetComponent<IShow>().ShowWindow();
        }

        if(Input.GetButtonDown("Interact") && !CharacterMenu.instance.activeMenu) {
            if(CalculateDistance()) {
                currentTarget.GetComponent<Interactable>().Interaction();
            }
        }
    }

    public virtual void EndTargeting() { 
        if(currentTarget == null) {
            return;
        }

        // Disable outline
        if(currentTarget.HasComponent<Outline>()) {
            currentTarget.GetComponent<Outline>().enabled = false;
        }
        
        if(currentTarget.GetComponent<IShow>() != null) {// end show window with IShow interface
            currentTarget.GetComponent<IShow>().HideWindow();
        }

        currentTarget = null;
    }
    
    // Distance calculation
    public bool CalculateDistance() {
        Vector3 playerPos = PlayerController.instance.transform.position;
        // Measuring to the closest point on the bounds rather than the centre lets large objects
        // be used from their edge; the target needs a Collider.
        Vector3 closestPoint = currentTarget.GetComponent<Collider>().ClosestPointOnBounds(playerPos);
        bool closeEnoght = Vector3.Distance(closestPoint, playerPos) <= interactionDistance;
        
        // The sphere checks only run after the bounds test has passed, so they can only narrow the
        // result.
        if(currentTarget.HasComponent<CutItem>() && closeEnoght) {
            closeEnoght = InteractionCalculation.instance.CheckCutInteraction(currentTarget);
        } else if(currentTarget.HasComponent<MineItem>() && closeEnoght) {
            closeEnoght = InteractionCalculation.instance.CheckMineInteraction(currentTarget);
        }

        if(!closeEnoght) { string notification = LanguageManager.GetNotification("Too Far!", 35);
            Notification.instance.AddNotification(notification, GetItemTexture());
        }

        return closeEnoght;
    }

    /// <summary>
    /// Later checks override earlier ones: a target with both TakeItem and MineItem shows the
    /// pickaxe, and one with none of them shows the arrow.
    /// </summary>
    Texture GetItemTexture() {
        Texture texture = null;

        if(currentTarget.HasComponent<TakeItem>()) {
            texture = currentTarget.GetComponent<TakeItem>().itemPackage.item.icon;
        }

        if(currentTarget.HasComponent<CutItem>()) {
            texture = Notification.instance.Axe;
        }

        if(currentTarget.HasComponent<MineItem>()) {
            texture = Notification.instance.Pickaxe;
        }
        
        if(texture == null) {
            texture = Notification.instance.Arrow;
        }

        return texture;
    }

    public void EnableOutline(GameObject target) {
        if(target.HasComponent<Outline>()) {                                // if Outline exist
            if(!target.GetComponent<Outline>().isActiveAndEnabled) {        // and Outline is disabled
                target.GetComponent<Outline>().enabled = true;              // enable Outline for object
            }     
        }
    }
}
