/*
 * Acts as a drop zone that turns a dragged slot's item into a pickup in the world. A drop builds
 * an ItemPackage and spawns it from the pool near the player. It then clears the slot and fires
 * the inventory and slot-bar refreshes. The highlight is shown only while a drag hovers over the
 * zone.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DropSlot : MonoBehaviour, IPointerEnterHandler,IPointerExitHandler,IDropHandler
{
    
    public GameObject normal;
    public GameObject selected;

    int droppedItems;

    void OnEnable()

    {
        normal.SetActive(true);
        selected.SetActive(false);

        // Resetting the counter here restarts the drop stack each time the panel is enabled.
        droppedItems = 0;
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (InteractionInfo.instance.isDragging)

        {
            normal.SetActive(false);
            selected.SetActive(true);
        }

    }

    public void OnPointerExit(PointerEventData eventData)

    {
      normal.SetActive(true);
      selected.SetActive(false);
    }

    public void OnDrop(PointerEventData eventData)
    {
 
        Slot dragObject = eventData.pointerDrag.gameObject.GetComponent<Slot>();

        GroundDrop(dragObject);

        normal.SetActive(true);
        selected.SetActive(false);
    }

    void GroundDrop(Slot slot)
    {
        var nextPos = GetNextPosition();

        var item = slot.inventoryItem;

        Vector3 spawnPos = nextPos + new Vector3(0,2,0);

        var DropItem = ObjectPooler.instance.SpawnPermanent("DropItem",spawnPos,Quaternion.identity);

        // The item data is copied into the package before ClearSlot empties the slot.
        ItemPackage itemPackage = new ItemPackage(item.item, item.amount, item.damaged);

        DropItem.GetComponent<TakeItem>().itemPackage = itemPackage;

        ItemManager.ClearSlot(slot);

        //Menu odswiezenie:

        if (Inventory.instance.onInventoryChangedCallback != null)
              Inventory.instance.onInventoryChangedCallback.Invoke();

        if (PlayerInventoryNavigation.instance.onSlotChangedCallback != null && PlayerInventoryNavigation.instance.canUseSlotBar)
              PlayerInventoryNavigation.instance.onSlotChangedCallback.Invoke();


         // The type comparison is exact, so only ArmorSlot itself, and not a subclass, triggers
         // SetArmor.
         bool isArmor = slot.GetType() == typeof(ArmorSlot);

         bool isBackpack = slot.GetType() == typeof(BackpackSlot); 

         if(isArmor)

              PlayerArmor.instance.SetArmor();

          if(isBackpack)

              PlayerBackpackExtensions.instance.SetBackpack();    

    
    }


    Vector3 GetNextPosition()

    {
        Vector3 nextPos = PlayerController.instance.transform.position;
        
        // For example, with the player at (0,0,0), the third drop (droppedItems 2) gives (0, 1.3,
        // 1). GroundDrop then spawns it at (0, 3.3, 1). The offset uses world axes, not the
        // player's facing.
        nextPos += new Vector3(0, 0.5f, 1);

        nextPos.y += 0.4f * droppedItems;
                                   
         droppedItems ++;

        return nextPos;           
    }
}
