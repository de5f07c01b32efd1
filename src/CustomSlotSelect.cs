/*
 * Adds the click and gamepad actions to a slot. Move, Split and Merge each hand the slot to
 * ItemManager and then fire the shared inventory refresh. Move also re-applies the player's armor
 * or backpack, depending on selectType. Hovering shows the item name as a notification, and
 * leaving the slot or clicking it clears the notification.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class CustomSlotSelect : SelectSlot,IUpdateSelectedHandler,IPointerClickHandler,IPointerEnterHandler,IPointerExitHandler
{

    public SelectType selectType;
    private void Start()
    {
        Initialization();
    }

    private void OnEnable()
    {
        RefreshSelection();

    }

    void RefreshSelection()
    {
           HideSelectedGraphic();
    }

    public void Move()
    {
        // Empty slots do nothing, which lets TakeAllButton call Move on every chest slot.
        if(slot.empty)
             return;


        ItemManager.AddFromCustomInventory(slot);

        if (Inventory.instance.onInventoryChangedCallback != null)
              Inventory.instance.onInventoryChangedCallback.Invoke();


        // The normal type triggers neither re-apply, so only slots tagged Armor or Backpack update
        // the player's equipment.
        if(selectType == SelectType.Armor)

            PlayerArmor.instance.SetArmor();

        if(selectType == SelectType.Backpack)

              PlayerBackpackExtensions.instance.SetBackpack();
    }




    public void Split()

    {
        if(slot.empty)
             return;


        ItemManager.SplitItem(slot);

        if (Inventory.instance.onInventoryChangedCallback != null)
              Inventory.instance.onInventoryChangedCallback.Invoke();
    }


    public void Merge()

    {
        if(slot.empty)
             return;

        ItemManager.MergeItem(slot);

        if (Inventory.instance.onInventoryChangedCallback != null)
              Inventory.instance.onInventoryChangedCallback.Invoke();
    }


    public void OnPointerClick(PointerEventData eventData)

    {
        // Left click with Shift held merges. A plain left click moves, unless the right button is
        // also held. A right click splits, unless the left button is held. No action runs while a
        // drag is active.
        NotificationInteraction.instance.SetInfoSlotText(transform.position,null);

        //if drag
        if (interactionInfo.isDragging)

            return;

        //merge i split by myszy
        if (eventData.button == PointerEventData.InputButton.Left && Input.GetKey(KeyCode.LeftShift))

            Merge();

        else if (eventData.button == PointerEventData.InputButton.Left && !Input.GetMouseButton(1))

            Move();

        else if (eventData.button == PointerEventData.InputButton.Right && !Input.GetMouseButton(0))

            Split();

    }

    public void OnUpdateSelected(BaseEventData eventData)
    {
        // This fires every frame while the slot is selected. If several buttons go down in the
        // same frame, they run in the order Split, Merge, Move.
        if (!settings.useGamepad)

            return;

        if (Input.GetButtonDown("Split"))

            Split();

        if (Input.GetButtonDown("Merge"))

            Merge();

        if (Input.GetButtonDown("Use"))

            Move();
    }

    //Notifications

    public void OnPointerEnter(PointerEventData eventData)

    {
        if (!slot.empty && !interactionInfo.isDragging)

            NotificationInteraction.instance.SetInfoSlotText(transform.position,slot.inventoryItem.item.GetName());

    }

    public void OnPointerExit(PointerEventData eventData)

    {
        NotificationInteraction.instance.SetInfoSlotText(transform.position,null);
    }
    public enum SelectType {normal, Armor, Backpack}
}
