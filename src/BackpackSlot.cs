using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

    /// <summary>
    /// A slot that shows one entry of a CustomInventory and accepts only items that
    /// PlayerBackpackExtensions allows. The check does not depend on the slot index.
    /// </summary>
    public class BackpackSlot : Slot, IBeginDragHandler, IEventSystemHandler, IDragHandler, IEndDragHandler, IDropHandler
    {
        [Header("Custom Inventory Reference")]
        public CustomInventory customInventory;
        [Space(10)]
        public GameObject bgImage;
        Transform startParent;
        Transform canvas; //for downgrade icon
        /// <summary>
        /// Lets Start skip initialization when ForceRefresh has already done it.
        /// </summary>
        bool initialized = false;

        public void Start()
        {
            // default initialization for settings
            if (initialized == false)
            {
                Initialization();
            }
        }

        public override void Initialization()
        {
            base.Initialization();
            slotList = customInventory.items;

            // RefreshSlot follows inventory changes, and DisableSlot follows menu changes, once
            // however often ForceRefresh runs this.
            Inventory.instance.onInventoryChangedCallback -= RefreshSlot;
            Inventory.instance.onMenuChangeCallback -= DisableSlot;
            Inventory.instance.onInventoryChangedCallback += RefreshSlot;
            Inventory.instance.onMenuChangeCallback += DisableSlot;

            RefreshSlot();
            initialized = true;
        }

        //Refresh Method from custom inventory - forcer
        public void ForceRefresh() // method call from CustomInventory.cs - file
        {
            Initialization();
            // Unlike RefreshSlot, this reads the list even when the custom inventory is inactive,
            // and it leaves bgImage unchanged.
            int? listIndex = ItemManager.FindIndexBySlot(customInventory.items, index);

            if (IsEmpty(listIndex))
            {
                return;
            }

            SetSlot(listIndex);
        }

        //Standard Refresh method
        void RefreshSlot() // standard refresh
        {
            // A container can set items to null while the inventory is inactive, so the list is
            // not read then.
            if (!customInventory.active)
            {
                return;
            }

            int? listIndex = ItemManager.FindIndexBySlot(customInventory.items, index);

            if (IsEmpty(listIndex))
            {
                // The background placeholder is shown only while the slot has no item.
                bgImage.SetActive(true);
                return;
            }

            bgImage.SetActive(false);
            SetSlot(listIndex);
        }

        void SetSlot(int? listIndex)
        {
            // This is only reached after IsEmpty returns false, so listIndex has a value.
            int x = listIndex.Value; //take as int value

            inventoryItem = customInventory.items[x];
            icon.texture = inventoryItem.item.icon;
            icon.gameObject.SetActive(true);
            amount.text = inventoryItem.amount.ToString();
            amount.enabled = inventoryItem.item.stackable;
            SetDamageColor();
            empty = false;
        }


        /// <summary>
        /// As a side effect, this marks the slot empty when no entry matches its index.
        /// </summary>
        bool IsEmpty(int? listIndex)
        {
            if (listIndex == null)
            {
                empty = true;
                return true;
            }
            else
            {


                return false;
            }
        }


        //Drag Events
        public override void OnBeginDrag(PointerEventData eventData) //moment when start drag icon
        {

            //Disable right or center mouse button
            if (eventData.button == PointerEventData.InputButton.Right || eventData.button == PointerEventData.InputButton.Middle)
            {
                // Only left-button drags are allowed. Clearing pointerDrag cancels the drag, so no
                // drop fires for it.
                eventData.pointerDrag = null; 
                return; //stop method here
            }


            base.OnBeginDrag(eventData);

            if (empty)
            {
                eventData.pointerDrag = null; //cant drag when empty
                InteractionInfo.instance.isDragging = false; //can open controller menu again
                return;
            }

            startParent = icon.transform.parent; //start parrent for exchange - DRAG and DROP
            // Raycasts are turned off so the drop hits the slot under the pointer instead of the
            // dragged icon.
            icon.GetComponent<CanvasGroup>().blocksRaycasts = false;

            canvas = GameObject.FindGameObjectWithTag("Canvas").transform;
            // The icon is moved to the canvas so it draws above the other slots while it moves.
            icon.transform.SetParent(canvas);
        }

        public override void OnDrag(PointerEventData eventData) //move when drag
        {
            base.OnDrag(eventData);

            if (!InteractionInfo.instance.isDragging)
            {
                return;
            }

            //move
            icon.transform.position = Input.mousePosition;
        }

        public override void OnEndDrag(PointerEventData eventData) // end method when ende drag
        {
            base.OnEndDrag(eventData);
            icon.GetComponent<CanvasGroup>().blocksRaycasts = true;

            // if nothing happen - return icon to start position
            if (icon.transform.parent == canvas)
            {
                icon.transform.SetParent(startParent);
                icon.transform.localPosition = Vector3.zero;
            }
        }

        public void OnDrop(PointerEventData eventData)
        {
            if (!InteractionInfo.instance.isDragging)
            {
                return;
            }


            Slot targetSlot = eventData.pointerDrag.gameObject.GetComponent<Slot>(); //if dragging and dropping icon
            Slot dragDropSlot = gameObject.GetComponent<Slot>();

            if (targetSlot == dragDropSlot) //if you drop the slot to the same space
            {
                return;
            }


            // This check runs before the swap, so an item of the wrong type never enters the slot.
            if (!PlayerBackpackExtensions.instance.HasCorrectSlot(targetSlot.inventoryItem.item)) // check if is of correct type if you want add it to this slot
            {
                return;
            }


            DragAndDrop(targetSlot, dragDropSlot);



            if (Inventory.instance.onInventoryChangedCallback != null)
            {
                Inventory.instance.onInventoryChangedCallback.Invoke();
            }

            // The backpack is applied after the swap and the UI refresh.
            PlayerBackpackExtensions.instance.SetBackpack();

        }

        /// <summary>
        /// If the menu changes during a drag, the icon is returned and dragging is cleared so it is
        /// not left on the canvas.
        /// </summary>
        void DisableSlot()
        {
            //disable drop - when you have drag slot...
           if(startParent != null)
            {
                icon.GetComponent<CanvasGroup>().blocksRaycasts = true;
                icon.transform.SetParent(startParent);
                icon.transform.localPosition = Vector3.zero;

                InteractionInfo.instance.isDragging = false;
            }
            
        }

   
    }
