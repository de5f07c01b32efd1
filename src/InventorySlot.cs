/*
 * Binds a UI slot to the player's Inventory list and shows the entry matching its index. It uses
 * the same drag lifecycle as the custom slot, with two extras. Releasing a drag over no UI drops
 * the item to the world. Moves out of the armor or backpack inventory are restricted. After a
 * successful drop, the slot fires the inventory refresh and the slot-bar refresh, then re-applies
 * armor or backpack when the item came from one of those slots.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InventorySlot : Slot, IBeginDragHandler,IDragHandler,IEndDragHandler,IDropHandler

{
     /// <summary>
     /// A hidden slot still initializes and subscribes, and only then deactivates itself.
     /// </summary>
     public bool hideSlot;

    Inventory playerInventory;

    Transform startParent;

    Transform canvas;




    public void Start()

    {   
       
        Initialization();
    }

    public override void Initialization()

    {
        base.Initialization();

        playerInventory = Inventory.instance;

        slotList = playerInventory.items;

        Inventory.instance.onInventoryChangedCallback += RefreshSlot;

        Inventory.instance.onMenuChangeCallback += DisableSlot;

        RefreshSlot();

        if(hideSlot) this.gameObject.SetActive(false);
    }




    void RefreshSlot()

    {

        //update itemÃ³w w ekwipunku

        int? listIndex = ItemManager.FindIndexBySlot(playerInventory.items, index);

        // Unlike the custom slot, there is no active-list check here, so this slot redraws on
        // every inventory change.
        if (IsEmpty(listIndex))
                return;

        SetSlot(listIndex);
    }




    void SetSlot(int? listIndex)

    {
        inventoryItem = playerInventory.items[listIndex.Value];

        icon.texture = inventoryItem.item.icon;

        icon.gameObject.SetActive(true);

        amount.text = inventoryItem.amount.ToString();

        // Non-stackable items hide the count. For example, 5 arrows show "5", while a single sword
        // shows no number.
        amount.enabled = inventoryItem.item.stackable;

        SetDamageColor();

        empty = false;

    }

    bool IsEmpty(int? listIndex)

    {
        if(listIndex == null)
        {
            empty = true;

            return true;

        }

        return false;
        
    }



    public override void OnBeginDrag(PointerEventData eventData)

    {

        if (eventData.button == PointerEventData.InputButton.Right || eventData.button == PointerEventData.InputButton.Middle)

        {
            eventData.pointerDrag = null;

            return;
        }



        base.OnBeginDrag(eventData);

        //Anulowanie drag jeÅ›li puste

        if (empty)
        {
            eventData.pointerDrag = null;
            // Resetting the shared flag keeps OnDrag, drop targets and hover highlights from
            // treating this as a drag.
            InteractionInfo.instance.isDragging = false;

            return;
        }

        //zapamiÄ™tanie startowego parenta:
        startParent = icon.transform.parent;


        icon.GetComponent<CanvasGroup>().blocksRaycasts = false;

        //ZnajdÅº canvas
        canvas = GameObject.FindGameObjectWithTag("Canvas").transform;

        //Wyciagniecie icony aby powaÅ¼na byÅ‚a ponad czarnym tlem

        icon.transform.SetParent(canvas);

    }


    public override void OnDrag(PointerEventData eventData)

    {
        base.OnDrag(eventData);

        if (!InteractionInfo.instance.isDragging)

            return;

        // Input.mousePosition is in screen pixels, which matches positions on a screen-space
        // overlay canvas.
        icon.transform.position = Input.mousePosition;
    }


    public override void OnEndDrag(PointerEventData eventData)

    {
        base.OnEndDrag(eventData);

        icon.GetComponent<CanvasGroup>().blocksRaycasts = true;

        //wroc do starego parenta:

        if (icon.transform.parent == canvas)

        {
            icon.transform.SetParent(startParent);

            icon.transform.localPosition = Vector3.zero;
        }  

        //Drop na ziemiÄ™
        if (eventData.pointerCurrentRaycast.isValid == false) 
        {
            // An invalid current raycast means the pointer was released over no UI, so the item
            // goes to the ground through the base Drop.
            Drop();
        }


    }
    public void OnDrop(PointerEventData eventData)
    {
        if (!InteractionInfo.instance.isDragging)
            return;

        Slot dragObject = eventData.pointerDrag.gameObject.GetComponent<Slot>();

        Slot dropObject = gameObject.GetComponent<Slot>();

        // The source type is captured up front because the re-applies at the end depend on where
        // the item came from.
        bool isArmor = dragObject.GetType() == typeof(ArmorSlot);

        bool isBackpack = dragObject.GetType() == typeof(BackpackSlot);  

        if (dragObject == dropObject)
            return;




                                //armor block for move:
            if (dragObject.slotList == PlayerArmor.instance.armorInventory.items && !empty)

            {
                // Dragging out of the armor list is allowed only onto an empty player slot. Here,
                // empty is this target slot's flag. The backpack check below follows the same
                // rule.
                Debug.Log("zablokowane z armor inventory!");
                return;
            }

            if (dragObject.slotList == PlayerBackpackExtensions.instance.backpackInventory.items && !empty)

            {
                Debug.Log("zablokowane z backpack inventory!");
                return;
            }


            
        DragAndDrop(dragObject, dropObject);

        if (Inventory.instance.onInventoryChangedCallback != null)
              Inventory.instance.onInventoryChangedCallback.Invoke();

        // The slot bar refreshes only while it is in use.
        if (PlayerInventoryNavigation.instance.onSlotChangedCallback != null && PlayerInventoryNavigation.instance.canUseSlotBar)
              PlayerInventoryNavigation.instance.onSlotChangedCallback.Invoke();

        if(isArmor)

              PlayerArmor.instance.SetArmor();
              
        if(isBackpack)

              PlayerBackpackExtensions.instance.SetBackpack();
        
    }


    void DisableSlot()

    {
        // This runs on each menu change once any drag has happened, and it returns the icon from
        // the canvas.
        if (startParent != null)

        {
            icon.GetComponent<CanvasGroup>().blocksRaycasts = true;

            //wroc do starego parenta:

            icon.transform.SetParent(startParent);

            icon.transform.localPosition = Vector3.zero;

            InteractionInfo.instance.isDragging = false;
        }

    }
}
