/*
 * Runs a powered furnace that smelts one ore from the selected hotbar slot into that ore's
 * readyItem. Interaction starts smelting only when the furnace is idle, holds no finished item and
 * has energy. MeltCoroutine then runs for 20 seconds, shows the result icon, sets canTake and
 * clears the energy flag. A later Interaction hands over the result if it fits in the inventory.
 * GetEnergy, called through IEnergyUser, updates the bolt icon and the animator. Save and Load
 * restore the smelting or finished state using the sibling index and the ore id.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class FurnaceInteraction : Interactable, IEnergyUser
{
    public GameObject boltIcon;
    public GameObject readyIcon;
    public ParticleSystem smokeEffect;

    private bool isWorking;
    private bool canTake;

    private Ore currentOre;
    private Item readyItem;

    private PlayerInventoryNavigation inventoryBar;
    private EnergyUser energy;
    private Inventory inventory;
    private Animator animator;
    private Notification notification;

    void Start()
    {
        inventoryBar = PlayerInventoryNavigation.instance;
        inventory = Inventory.instance;
        energy = GetComponent<EnergyUser>();
        animator = GetComponent<Animator>();
        notification = Notification.instance;
    }

    public override void Interaction()
    {
        base.Interaction();

        // While smelting, neither branch applies, so a press does nothing but end the interaction.
        if (!isWorking && !canTake && energy.hasEnergy)
        {
            AddOre();
        }

        if (canTake)
        {
            TakeReadyItem();
        }

        EndInteraction();

    }

    public override void EndInteraction()
    {
        base.EndInteraction();
    }

    void AddOre()
    {
        int slotID = inventoryBar.selectedSlotID;

        if (ItemManager.CheckItemType(slotID, typeof(Ore)))
        {
            Slot slot = ItemManager.GetInventorySlotFromID(slotID);
            ItemManager.TakeOneFromSlot(slot);
            currentOre = (Ore)slot.inventoryItem.item;

            string text = "-1 " + currentOre.GetName();
            notification.AddNotification(text, currentOre.icon);
            // readyItem is what TakeReadyItem hands over. currentOre is kept for the result icon
            // and for Save.
            readyItem = currentOre.readyItem;

            StartCoroutine(MeltCoroutine(20));

        }

        if (Inventory.instance.onInventoryChangedCallback != null)
        {
            Inventory.instance.onInventoryChangedCallback.Invoke();
        }

        if (PlayerInventoryNavigation.instance.onSlotChangedCallback != null)
        {
            PlayerInventoryNavigation.instance.onSlotChangedCallback.Invoke();
        }
    }


    IEnumerator MeltCoroutine(float time)
    {
        isWorking = true;
        smokeEffect.Play();
        SetAnimator();

        yield return new WaitForSeconds(time);

        isWorking = false;
        smokeEffect.Stop();
        canTake = true;
        SetAnimator();

        SpriteRenderer spriteRenderer = readyIcon.GetComponent<SpriteRenderer>();
        spriteRenderer.sprite = currentOre.readyItemIcon;
        readyIcon.SetActive(true);
        // hasEnergy is cleared after each batch, so the next AddOre needs energy to be supplied
        // again.
        energy.hasEnergy = false;
    }

    void TakeReadyItem()
    {
        Item item = readyItem;
        int amount = 0;

        // On a full inventory nothing changes, and the item stays ready for another try.
        if (ItemManager.CanAddItem(inventory.slotsParent, item, 1, out amount))
        {
            string text = "+1 " + item.GetName();
            notification.AddNotification(text, item.icon);
            UnlockAchievement(item);
            inventory.AddItemToInventory(item, 1, 100);
            EndInteraction();

            canTake = false;
            readyIcon.SetActive(false);
        }
    }

    void IEnergyUser.GetEnergy(EnergyUser energy)
    {
        // The bolt shows only when power is missing and no finished item is waiting.
        if (!energy.hasEnergy && !canTake)
        {
            boltIcon.SetActive(true);
        }
        else
        {
            boltIcon.SetActive(false);
        }
        SetAnimator();
    }

    void SetAnimator()
    {
        // The Animator is fetched again on each call. "Open" is false while smelting and true
        // otherwise.
        animator = GetComponent<Animator>();

        if (isWorking)
        {
            animator.SetBool("Open", false);
            return;
        }
        animator.SetBool("Open", true);
    }

    void UnlockAchievement(Item item)
    {
        if (item == null)
        {
            return;
        }

        // Only this one item id unlocks an achievement. Other ids do nothing.
        switch (item.id)
        {
            case 105:
                AchievementsManager.instance.UnlockAchievement("ACH_SMELTER");
                break;
        }
    }

    // Save
    // ignoruje zaznaczenie furnace - bierze index w oj rodzica (player)    
    public FurnaceData Save()
    {
        FurnaceData furnaceData = new FurnaceData();
        furnaceData.indexID = this.transform.GetSiblingIndex();
        furnaceData.isWorking = isWorking;
        furnaceData.canTake = canTake;

        if (currentOre != null)
        {
            furnaceData.oreID = currentOre.id;
        }

        return furnaceData;

    }

    // Load
    // idx wczytywany w klasie SaveSystem
    // wczytuje na podstawie tego indexu
    public void Load(FurnaceData data)
    {
        isWorking = data.isWorking;
        canTake = data.canTake;

        // A furnace that was neither working nor finished needs no more restoring.
        if (!isWorking && !canTake)
        {
            return;
        }

        currentOre = (Ore)SaveSystem.instance.allItems.FirstOrDefault(x => x.id == data.oreID);
        readyItem = currentOre.readyItem;

        if (canTake)
        {
            isWorking = false;
            SetAnimator();
            SpriteRenderer spriteRenderer = readyIcon.GetComponent<SpriteRenderer>();
            spriteRenderer.sprite = currentOre.readyItemIcon;
            readyIcon.SetActive(true);
        }

        // A furnace saved mid-smelt restarts the full 20 seconds, because elapsed time is not
        // saved.
        if (isWorking)
        {
            StartCoroutine(MeltCoroutine(20));
        }
    }

}
