/*
 * Runs a cooking pot that takes three food ingredients from the player's selected hotbar slot and,
 * after a timed cook, gives back one dish. Interaction first calls AddFood, which accepts an
 * ingredient only while the pot is neither cooking nor holding a finished dish. CheckFoodInside
 * and SetFood then update the ingredient icons, and on the third item SetFood starts
 * CookingCoroutine. EndCooking swaps the water model for soup and sets canTake, so the next
 * Interaction asks CookingManager for the dish made from items and hands it over if the inventory
 * has room. Save and Load persist items and canTake, and the pot is in the save container while it
 * is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CookingInteraction : Interactable
{
    /// <summary>
    /// Ingredients in the pot, each added with amount 1. The count, 0 to 3, drives SetFood. The
    /// list is cleared when the dish is taken and at the start of Load.
    /// </summary>
    public List<InventoryItem> items = new List<InventoryItem>();
    public GameObject oneIcon;
    public GameObject twoIcon;
    public ParticleSystem smokeEffect;
    public ParticleSystem splashEffect;
    public GameObject water;
    public GameObject soup;

    [Space(10)]
    public AudioClip[] splashSounds;

    private PlayerInventoryNavigation inventoryBar;
    private Inventory inventory;
    private Notification notification;

    private AudioSource audioSourcePlayer;
    private AudioSource audioSourcePot;

    /// <summary>
    /// cooking is true from the third ingredient until EndCooking. canTake is true from EndCooking
    /// until the dish is taken. AddFood refuses ingredients while either flag is set.
    /// </summary>
    private bool cooking;
    private bool canTake;

    void Awake()
    {
        audioSourcePot = GetComponent<AudioSource>();
    }

    void Start()
    {
        audioSourcePlayer = PlayerController.instance.GetComponent<AudioSource>();
        inventoryBar = PlayerInventoryNavigation.instance;
        inventory = Inventory.instance;
        notification = Notification.instance;
    }

    public override void Interaction()
    {
        base.Interaction();

        // AddFood runs before the canTake check, but an ingredient added now cannot be taken as a
        // dish in the same call, because canTake only turns true after the 20-second coroutine.
        AddFood();

        if (!canTake)
        {
            EndInteraction();
            return;
        }

        Item item = CookingManager.instance.GetFood(items);
        int outAmount = 0;

        // If one dish does not fit, items stay in the pot and canTake stays true, so the player
        // can try again.
        if (ItemManager.CanAddItem(inventory.slotsParent, item, 1, out outAmount))
        {
            // Clearing items resets the ingredient count, so the next ingredient added reports
            // 1/3.
            items.Clear();
            string text = "+1 " + item.GetName();

            notification.AddNotification(text, item.icon);
            inventory.AddItemToInventory(item, 1, 100);

            // Resetting canTake and swapping soup back to water returns the pot to the state
            // AddFood accepts.
            canTake = false;
            water.SetActive(true);
            soup.SetActive(false);

            AchievementsManager.instance.UnlockAchievement("ACH_COOK");
            EndInteraction();

        }
        else
        {
            notification.AddNotification(LanguageManager.GetNotification("Full Inventory", 3), item.icon);
            EndInteraction();
        }
    }

    public override void EndInteraction()
    {
        base.EndInteraction();
    }

    void AddFood()
    {
        if (cooking || canTake)
        {
            return;
        }

        int slotID = inventoryBar.selectedSlotID;
        int rand;

        if (ItemManager.CheckItemType(slotID, typeof(Food)))
        {
            Slot slot = ItemManager.GetInventorySlotFromID(slotID);

            // Food items tagged "ready" are refused even though they pass the Food type check.
            if (slot.inventoryItem.item.tag == "ready") // jeśli jest już w podstawowym stanie nie mozna dodac
            {
                return;
            }

            // The pot keeps its own entry for the one ingredient taken from the slot.
            items.Add(new InventoryItem(slot.inventoryItem.item, 1, slot.inventoryItem.slotID, slot.inventoryItem.damaged));
            ItemManager.TakeOneFromSlot(slot);

        }
        else
        {
            return;
        }

        // Random.Range with int bounds excludes the upper bound, so three clips give indices 0 to
        // 2.
        rand = Random.Range(0, splashSounds.Length);
        audioSourcePlayer.PlayOneShot(splashSounds[rand]);
        splashEffect.Play();

        CheckFoodInside();

        // Both callbacks are raised so that inventory and hotbar listeners redraw after the slot
        // lost one item.
        if (Inventory.instance.onInventoryChangedCallback != null)
        {
            Inventory.instance.onInventoryChangedCallback.Invoke();
        }

        if (PlayerInventoryNavigation.instance.onSlotChangedCallback != null)
        {
            PlayerInventoryNavigation.instance.onSlotChangedCallback.Invoke();
        }
    }

    void CheckFoodInside()
    {
        int currentAmount = items.Count;
        string text = currentAmount + "/3 " + LanguageManager.GetNotification("Ingredients", 16);

        // The icon is taken from the last entry, the one just added. currentAmount is at least 1
        // here because AddFood adds an item before it calls this. With two items the text starts
        // with "2/3".
        notification.AddNotification(text, items[currentAmount - 1].item.icon);
        SetFood();
         
    }

    void SetFood()
    {
        // With one or two ingredients the matching icon is shown. At three, both icons hide and
        // the 20-second cook starts. Any other count, including 0 after Load, leaves the icons as
        // they are.
        switch (items.Count)
        {
            case 1:
                oneIcon.SetActive(true);
                twoIcon.SetActive(false);
                break;
            case 2:
                oneIcon.SetActive(false);
                twoIcon.SetActive(true);
                break;
            case 3:
                oneIcon.SetActive(false);
                twoIcon.SetActive(false);
                cooking = true;
                smokeEffect.Play();
                audioSourcePot.Play();
                StartCoroutine(CookingCoroutine(20));
                break;
            default:
                break;
        }
    }

    IEnumerator CookingCoroutine(int time)
    {
        yield return new WaitForSeconds(time);
        EndCooking();

    }

    /// <summary>
    /// Called both when the timer ends and from Load for a saved finished pot, so it sets the whole
    /// finished state itself.
    /// </summary>
    void EndCooking()
    {
        audioSourcePot.Stop();
        smokeEffect.Stop();
        water.SetActive(false);
        soup.SetActive(true);
        canTake = true;
        cooking = false;
    }

    // Save
    public CookingPotData Save()
    {
        CookingPotData cookingPotData = new CookingPotData();
        List<InventoryItemData> inventoryItemDatas = new List<InventoryItemData>();

        foreach (InventoryItem inventoryItem in items)
        {
            InventoryItemData inventoryItemData = new InventoryItemData();
            inventoryItemData.itemID = inventoryItem.item.id;
            inventoryItemData.amount = inventoryItem.amount;
            inventoryItemData.damaged = inventoryItem.damaged;
            inventoryItemData.slotID = inventoryItem.slotID;
            inventoryItemDatas.Add(inventoryItemData);
        }

        cookingPotData.items = inventoryItemDatas;
        // The cooking flag is not saved. A pot saved mid-cook with three items is restored through
        // SetFood, which restarts the full 20-second timer.
        cookingPotData.pos = this.transform.position;
        cookingPotData.canTake = canTake;

        return cookingPotData;
    }

    // Load
    public void Load(CookingPotData data)
    {
        items.Clear();
        canTake = data.canTake;
        List<Item> allItemList = SaveSystem.instance.allItems;

        foreach (InventoryItemData itemSavedData in data.items)
        {
            // Each saved itemID is resolved against SaveSystem.allItems with First, which throws
            // if no item has that id.
            InventoryItem inventoryItem = new InventoryItem
                (
                allItemList.First(x => x.id == itemSavedData.itemID), 
                itemSavedData.amount, 
                itemSavedData.slotID,
                itemSavedData.damaged
                );
            items.Add(inventoryItem);
        }

        // A finished pot goes straight to EndCooking. Otherwise SetFood rebuilds the icons, and
        // possibly the cook, from the item count.
        if (canTake)
        {
            EndCooking();
        }
        else
        {
            SetFood();
        }
    }

    void OnEnable()
    {
        SaveSystemRefContainer.instance.AddToContainer(this);
    }

    void OnDisable()
    {
        SaveSystemRefContainer.instance.RemoveFromContainer(this);
    }
}
