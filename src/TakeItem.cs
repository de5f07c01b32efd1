/*
 * Picks up a world item package into the player inventory, by hand through Interaction or
 * automatically through AutoInteraction. Whatever fits is added and subtracted from the package;
 * EndInteraction then calls DestroyTaken, which keeps the object while any amount remains and
 * otherwise counts it for achievements, records its position for saving and destroys it.
 */
using UnityEngine;

public class TakeItem : Interactable, IName , ISave
{
    [Header("Take Item Options")]
    public bool getItemName;
    public bool isPlayerPackage;
    public ItemPackage itemPackage;
    Inventory playerInventory;


    [Header("Take Item Options")]
    public AudioClip pickUpSound;
    AudioSource audioSource;

    void Start()
    {
        playerInventory = Inventory.instance;
        audioSource = PlayerController.instance.GetComponent<AudioSource>();
    }


    public override void Interaction()
    {
        base.Interaction();
        AddItem(false);
    }

    void AddItem(bool autoPickUp)
    {
        int freeSpace = 0; //how many free spaces do I have 
        // When the full amount cannot be added, freeSpace carries how much of the package the else
        // branch adds instead.
        if (ItemManager.CanAddItem(playerInventory.slotsParent, itemPackage.item, itemPackage.amount , out freeSpace))
        {
            //added to the end
            if(itemPackage.amount > 0)
            {
                AddNotification(itemPackage.amount);
            }
            
            playerInventory.AddItemToInventory(itemPackage.item, itemPackage.amount, itemPackage.damaged);
            // Zeroing the package lets DestroyTaken remove the object after EndInteraction.
            itemPackage.amount = 0;
           
            if(pickUpSound != null)
            {
                audioSource.PlayOneShot(pickUpSound);
            }

            EndInteraction();
            return;
        }
        else
        {
            //when doesnt have a full free space
            if (autoPickUp && freeSpace <= 0)
            {
                //no notification
            }
            else
            {
                AddNotification(freeSpace);
            }
            
            // Example: a package of 10 with room for 4 adds 4 and leaves 6, so DestroyTaken
            // returns early and the object stays for a later pickup; with no room at all, a manual
            // pickup shows the full-inventory message and nothing is added.
            playerInventory.AddItemToInventory(itemPackage.item, freeSpace, itemPackage.damaged);
            itemPackage.amount -= freeSpace;

            // Sound plays only when something was actually added.
            if (pickUpSound != null && freeSpace > 0)
            {
                audioSource.PlayOneShot(pickUpSound);
            }

            EndInteraction();
        }
    }

    void DestroyTaken()
    {
        if(itemPackage.amount > 0)
        {
            return; // stop
        }

        AddToStats();

        Save();
        Destroy(gameObject);
    }

    public override void EndInteraction()
    {
        base.EndInteraction();
        DestroyTaken();
    }

    public override string GetName()
    {
        if (getItemName)
        {

            // Example: amount 3 gives the item name followed by (3); amounts of 1 or less show the
            // bare name.
            int value = itemPackage.amount;

            string valueString = " (" + value + ")";

            if (value > 1)
            {
                return itemPackage.item.GetName() + valueString;
            }
            //hide if has one item only
            else
            {
                return itemPackage.item.GetName();
            }

        }

        return interactableItem.GetName();
    }

    void AddNotification(int amount)
    {
        Message message = new Message();

        // An amount of zero means nothing fit, so the full-inventory message replaces the item
        // line.
        if (amount == 0)
        {
            //if none - inventory is fulled
            message.text = LanguageManager.GetNotification("Full Inventory", 3);
            message.icon = Notification.instance.Quest;
            Notification.instance.messages.Add(message);
            return;
        }

        message.text = "+" + amount.ToString() + " " + itemPackage.item.GetName();
        message.icon = itemPackage.item.icon;
        Notification.instance.messages.Add(message);
    }

    void AddToStats()
    {
        // Packages flagged as the player's own never count toward the collection statistics.
        if(itemPackage == null || isPlayerPackage)
        {
            return;
        }

        AchievementsManager instance = AchievementsManager.instance;

        //Condition
        switch (itemPackage.item.id)
        {
            case 101: //Scrap
            instance.collectedScrap++;
                break;
            case 110: //Electroscrap
            instance.collectedElectroscrap++;
                break;
            case 206: //Mushrooms
            instance.collectedMushrooms++;
                break;
            // Three item ids all feed the same herbs counter; ids not listed leave every counter
            // unchanged.
            case 126: //Herbs
            instance.collectedHerbs++;
                break;
            case 127: //Herbs
            instance.collectedHerbs++;
                break;
            case 128: //Herbs
            instance.collectedHerbs++;
                break;
            default:
                break;
        }
        
    }

    public void AutoInteraction()
    {
        // Passing true silences the full-inventory message when nothing fits; unlike Interaction,
        // base.Interaction is not called.
        AddItem(true);
    }

    public void Save()
    {
        // Objects tagged AutoPickUp are destroyed without being recorded in destroyedItems.
        if(gameObject.tag == "AutoPickUp")
        {
            return; // not save
        }
        SaveSystem.instance.destroyedItems.Add(transform.position);
    }

    public void Load()
    {
        Destroy(gameObject);
    }
}
