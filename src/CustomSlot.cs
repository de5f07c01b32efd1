/*
 * Binds a UI slot to one CustomInventory's item list and lets the player drag its icon onto
 * another slot. Initialization subscribes to the shared Inventory callbacks, so any inventory
 * change redraws the slot and a menu change snaps a dragged icon back home. A drag runs
 * OnBeginDrag and OnDrag, then OnDrop on the target slot and OnEndDrag on the source, with
 * startParent and canvas carrying the state between them.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CustomSlot : Slot, IBeginDragHandler,IDragHandler,IEndDragHandler,IDropHandler

{
    [Header("Custom Inventory Reference")]
    public CustomInventory customInventory;

    /// <summary>
    /// Holds where the icon sat before it was lifted. It stays set after the drag ends, and
    /// DisableSlot relies on that.
    /// </summary>
    Transform startParent;

    Transform canvas;

    public void Start()

    {
        Initialization();
    }

    public override void Initialization()

    {
        base.Initialization();
        slotList = customInventory.items;

        // Inventory.instance is set in Inventory's Awake, so that object must exist before this
        // Start runs.
        Inventory.instance.onInventoryChangedCallback += RefreshSlot;

        Inventory.instance.onMenuChangeCallback += DisableSlot;

        RefreshSlot();
    }

    void OnEnable()

    {
        // OnEnable runs before Start, so slotList already points at the custom list on the first
        // enable.
        slotList = customInventory.items;
    }

    void RefreshSlot()

    {
            // While the custom inventory is inactive, the slot keeps its previous icon and its
            // empty flag.
            if(!customInventory.active)
            return;


        //update itemÃ³w w ekwipunku

        int? listIndex = ItemManager.FindIndexBySlot(customInventory.items, index);

        if (IsEmpty(listIndex))
                return;

        SetSlot(listIndex);
    }




    void SetSlot(int? listIndex)

    {
        inventoryItem = customInventory.items[listIndex.Value];

        icon.texture = inventoryItem.item.icon;

        icon.gameObject.SetActive(true);

        amount.text = inventoryItem.amount.ToString();

        amount.enabled = inventoryItem.item.stackable;

        SetDamageColor();

        empty = false;

    }

    /// <summary>
    /// This only sets the empty flag when no entry matches. The icon and the count text are left as
    /// they were.
    /// </summary>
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
            // Clearing pointerDrag stops the event system from sending drag and drop events for
            // right-button and middle-button drags.
            eventData.pointerDrag = null;

            return;
        }



        base.OnBeginDrag(eventData);

        //Anulowanie drag jeÅ›li puste

        if (empty)
        {
            eventData.pointerDrag = null;
            InteractionInfo.instance.isDragging = false;

            return;
        }

        //zapamiÄ™tanie startowego parenta:
        startParent = icon.transform.parent;


        // With raycasts off, the pointer sees through the lifted icon, so the slot underneath
        // receives OnDrop.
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

        icon.transform.position = Input.mousePosition;
    }


    public override void OnEndDrag(PointerEventData eventData)

    {
        base.OnEndDrag(eventData);

        // The reparent below runs only if DisableSlot has not already put the icon back.
        icon.GetComponent<CanvasGroup>().blocksRaycasts = true;

        //wroc do starego parenta:

        if (icon.transform.parent == canvas)

        {
            icon.transform.SetParent(startParent);

            icon.transform.localPosition = Vector3.zero;
        }

    }
    public void OnDrop(PointerEventData eventData)
    {
        if (!InteractionInfo.instance.isDragging)
            return;

        Slot dragObject = eventData.pointerDrag.gameObject.GetComponent<Slot>();

        Slot dropObject = gameObject.GetComponent<Slot>();

        if (dragObject == dropObject)
            return;



        DragAndDrop(dragObject, dropObject);

        if (Inventory.instance.onInventoryChangedCallback != null)
              Inventory.instance.onInventoryChangedCallback.Invoke();
    }


    void DisableSlot()

    {
        // startParent is set by any earlier drag, so this runs on every menu change after the
        // first drag and cancels a drag that is in progress.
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
