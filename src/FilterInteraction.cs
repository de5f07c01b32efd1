/*
 * Runs an oxygen filter repair point that accepts listed items from the selected hotbar slot until
 * every requirement is met. Interaction refuses once the filter is active or while canRepair is
 * false. Otherwise Add checks the selected item with CanAdd, and AddItem moves up to the missing
 * amount into the first matching requirement. CheckIsReady then raises the oxygen level and
 * activates the filter once every count equals its target. The canRepair and isActive setters keep
 * the mark and the particles in step with the state. ShowWindow and HideWindow drive the
 * OxygenFilter menu, and Save and Load store the flags and each requirement's progress by item id.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FilterInteraction : Interactable, IShow
{
    private bool _canRepair;
    private bool _isActive;
    /// <summary>
    /// lastTime starts at -2 so that ShowRequired's two-second throttle lets the first call through
    /// whenever Time.time is at least 0.
    /// </summary>
    private float lastTime = -2;

    /// <summary>
    /// Written into FilterData so the saved entry can be matched to this filter.
    /// </summary>
    public int id;
    public List<FilterRequired> requiredItems = new List<FilterRequired>();
    public AudioClip addSound;
    public GameObject mark;
    public GameObject particles;

    private PlayerInventoryNavigation inventoryBar;
    private Inventory inventory;
    private Notification notification;
    private AudioSource audioSource;

    public bool canRepair
    {
        get
        {
            return _canRepair;
        }
        set
        {
            // Setting canRepair to true shows the mark. Setting it to false leaves the mark as it
            // is.
            _canRepair = value;
            if (_canRepair)
            {
                mark.SetActive(true);
            }
        }
    }

    public bool isActive
    {
        get
        {
            return _isActive;
        }
        set
        {
            // The particles follow isActive. Activation hides the mark, and deactivation does not
            // bring it back.
            _isActive = value;
            particles.SetActive(_isActive);
            if (_isActive)
            {
                mark.SetActive(false);
            }
        }
    }

    void Start()
    {
        inventoryBar = PlayerInventoryNavigation.instance;
        inventory = Inventory.instance;
        notification = Notification.instance;
        audioSource = GetComponent<AudioSource>();

        // Assigning through the property turns the particles off at start.
        isActive = false;
    }

    public override void Interaction()
    {
        base.Interaction();

        if (isActive || !canRepair)
        {
            string message = LanguageManager.GetNotification("Nothing interesting...", 38);
            PlayerNotification.instance.AddMessageOnce(message);
            EndInteraction();
            return;
        }

        Add();
        EndInteraction();
    }

    public override void EndInteraction()
    {
        base.EndInteraction();
    }

    void Add()
    {
        Slot slot = ItemManager.GetInventorySlotFromID(inventoryBar.selectedSlotID);
        if (slot.empty) // nie wybrano itemu
        {
            string message = LanguageManager.GetNotification("Select Item", 37);
            notification.AddNotification(message, notification.Cancel);
            return;
        }

        Item item = slot.inventoryItem.item;

        int outAmount = 0;
        // CanAdd shows the wrong-item notification itself, so this branch only returns.
        if (!CanAdd(item, out outAmount))
        {
            return;
        }

        AddItem(outAmount, slot);

        if (Inventory.instance.onInventoryChangedCallback != null)
        {
            Inventory.instance.onInventoryChangedCallback.Invoke();
        }

        if (PlayerInventoryNavigation.instance.onSlotChangedCallback != null)
        {
            PlayerInventoryNavigation.instance.onSlotChangedCallback.Invoke();
        }

        CheckIsReady();

    }

    bool CanAdd(Item item, out int amount)
    {
        foreach (var element in requiredItems)
        {
            // Returns the missing amount of the first requirement with the same item id that is
            // not yet full. For example, 2 of 5 gives 3.
            if (element.item.id == item.id && element.currentAmount < element.requiredAmount)
            {
                amount = element.requiredAmount - element.currentAmount;
                return true;
            }
        }

        amount = 0;
        string text = LanguageManager.GetNotification("Wrong Item", 36);
        notification.AddNotification(text, notification.Cancel);

        return false;

    }

    void AddItem(int amount, Slot slot)
    {
        Item item = slot.inventoryItem.item;
        int inAmount = 0;

        foreach (var element in requiredItems)
        {
            if (element.item.id == item.id && element.currentAmount < element.requiredAmount)
            {
                // currentAmount grows by inAmount, the count this call reports as taken, not by
                // the requested amount.
                ItemManager.TakeAmountFromSlot(slot, amount, out inAmount);
                element.currentAmount += inAmount;
                OxygenFilter.instance.RefreshMenu(this);

                Vector3 pos = this.transform.position;
                // The gears effect spawns 2.74 units above the filter's position.
                pos.y += 2.74f;
                ObjectPooler.instance.Spawn("Gears", pos);
                audioSource.PlayOneShot(addSound);

                // Only the first matching entry that is not yet full is filled, the one CanAdd chose.
                return;
            }

        }

    }

    void CheckIsReady()
    {
        foreach (var element in requiredItems)
        {
            // The check uses != rather than <, so every requirement must exactly match its target.
            if (element.currentAmount != element.requiredAmount)
            {
                return;
            }
        }

        // isActive is set last. From then on, Interaction and ShowWindow refuse.
        Oxygen.instance.currentLevel++;
        QuestCheck.SetSubquestDone();
        SpawnerManager.instance.RefreshSpawners();
        isActive = true;
    }

    void ShowRequired()
    {
        // Lets the list through at most once every two seconds. Calls in between return without
        // notifications.
        if (Time.time - lastTime >= 2)
        {
            lastTime = Time.time;
        }
        else
        {
            return;
        }

        // Posts one notification per requirement, such as "2/5" followed by the item's name.
        foreach (var element in requiredItems)
        {
            Message message = new Message();
            string text = element.currentAmount + "/" + element.requiredAmount + " " + element.item.GetName();
            notification.AddNotification(text, element.item.icon);
        }
    }

    public void ShowWindow()
    {
        // jesli filtra nie mozna naprawic lub jest ukonczona - wyjdz z funkcji
        if (!canRepair || isActive)
        {
            return;
        }
        OxygenFilter.instance.ShowMenu(this);
    }

    public void HideWindow()
    {
        OxygenFilter.instance.HideMenu();
    }

    // Save
    List<FilterRequiredData> GetRequiredsItems()
    {
        List<FilterRequiredData> filterRequiredDatas = new List<FilterRequiredData>();

        foreach (var element in requiredItems)
        {
            FilterRequiredData filterRequired = new FilterRequiredData();
            filterRequired.currentAmount = element.currentAmount;
            filterRequired.requiredAmount = element.requiredAmount;
            filterRequired.itemID = element.item.id;

            filterRequiredDatas.Add(filterRequired);
        }

        return filterRequiredDatas;

    }

    // Load
    void SetRequiredsItems(List<FilterRequiredData> data)
    {
        foreach (var element in requiredItems)
        {
            // Saved progress is matched by item id, not by position in the list.
            FilterRequiredData requiredData = data.FirstOrDefault(x => x.itemID == element.item.id);
            element.currentAmount = requiredData.currentAmount;
        }
    }

    public FilterData Save()
    {
        FilterData filterData = new FilterData();
        filterData.id = id;
        filterData.canRapair = canRepair;
        filterData.isActive = isActive;
        filterData.requiredItems = GetRequiredsItems();

        return filterData;
    }

    public void Load(FilterData data)
    {
        if (data == null) // jesli nie ma w zapisie -> first start
        {
            return;
        }

        // Assigning through the setters restores the mark and the particles together with the
        // flags.
        canRepair = data.canRapair;
        isActive = data.isActive;

        // Progress is restored only for a filter still under repair.
        if (!isActive && canRepair)
        {
            SetRequiredsItems(data.requiredItems);
        }
    }

    void OnEnable()
    {
        SaveSystemRefContainer.instance.AddToContainer(this);
    }

    void OnDestroy()
    {
        SaveSystemRefContainer.instance.RemoveFromContainer(this);
    }

}


/// <summary>
/// One repair requirement. currentAmount counts toward requiredAmount for item, and item is matched
/// by id.
/// </summary>
[System.Serializable]
public class FilterRequired
{
    public int currentAmount;
    public int requiredAmount;
    public Item item;
}
