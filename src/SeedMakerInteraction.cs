/*
 * Turns the selected food into seeds. AddItem checks that the selected bar slot holds Food not
 * tagged "ready" and finds the seed whose food matches. It then takes one food from the slot,
 * refreshes inventory listeners and hands off to GetSeeds, which adds three seeds or drops what
 * does not fit. Wrong items get a "Wrong Item" notification.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UIElements;

public class SeedMakerInteraction : Interactable
{
    public AudioClip addAudio;
    private PlayerInventoryNavigation inventoryBar;
    private Inventory inventory;
    private Notification notification;
    private AudioSource audioSource;

    void Start()
    {
        inventoryBar = PlayerInventoryNavigation.instance;
        inventory = Inventory.instance;
        notification = Notification.instance;
        audioSource = PlayerController.instance.GetComponent<AudioSource>();
    }

    public override void Interaction()
    {
        base.Interaction();     
        AddItem();
        EndInteraction();
    }

    public override void EndInteraction()
    {
        base.EndInteraction();
    }
    void AddItem()
    {
        int id = inventoryBar.selectedSlotID;
        if (ItemManager.CheckItemType(id, typeof(Food)))
        {
            Slot slot = ItemManager.GetInventorySlotFromID(id);        
            Food food = (Food)slot.inventoryItem.item;
            // Food tagged "ready" is refused like any non-food item.
            if (food.tag == "ready")
            {
                WrongItemNotif();
                return;
            }

            Seed seed = FindSeed(food);
            
            // The food is only consumed after a seed is found, so a missing match costs the player
            // nothing.
            if (seed == null)
            {
                Debug.Log("error- seed not found!");
                return;
            }
            audioSource.PlayOneShot(addAudio);
            ItemManager.TakeOneFromSlot(slot);

            // Both callbacks fire so the inventory and bar views redraw after the stack shrinks.
            if (Inventory.instance.onInventoryChangedCallback != null)
            Inventory.instance.onInventoryChangedCallback.Invoke();

            if (PlayerInventoryNavigation.instance.onSlotChangedCallback != null)
                PlayerInventoryNavigation.instance.onSlotChangedCallback.Invoke();
            GetSeeds(seed);
        }
        else
        {
            WrongItemNotif();
        }
    }

    void WrongItemNotif()
    {
        string text = LanguageManager.GetNotification("Wrong Item", 36);
        notification.AddNotification(text, notification.Cancel);
    }

    Seed FindSeed(Food item)
    {
        // Loads every Seed asset under the Resources folder "FarmItems" on each use and returns
        // the first one whose food id matches.
        Seed[] seeds = Resources.LoadAll("FarmItems", typeof(Seed)).Cast<Seed>().ToArray(); ;
        foreach (Seed seed in seeds)
        {
            if (seed.food.id == item.id)
                return seed;
        }
        return null;
    }
    void GetSeeds(Seed currentSeed)
    {
        Item item = currentSeed ;
        int amount = 3;

        int amountAdded = 0;
        // When not all seeds fit, CanAddItem reports through amountAdded how many do.
        if (ItemManager.CanAddItem(inventory.slotsParent, item, amount, out amountAdded))
        {
            string text = "+" + amount + " " + item.GetName();
            notification.AddNotification(text, item.icon);
            inventory.AddItemToInventory(item, amount, 100);
        }
        else
        {
            // Example: with room for 2 of the 3 seeds, 2 go into the inventory and the remaining 1
            // is dropped as a bubble at the drop position.
            if (amountAdded > 0)
            {
                amount -= amountAdded;
                string text = "+" + amountAdded + " " + item.GetName();
                notification.AddNotification(text, item.icon);           
                inventory.AddItemToInventory(item, amountAdded, 100);
            }       

            if (amount > 0)
            {
                Vector3 position = Inventory.instance.dropItemPosition.position;
                DropManager.instance.DropBubble(item, amount, position);
            }
        }
    }

}
