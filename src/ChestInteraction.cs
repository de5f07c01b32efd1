/*
 * Opens a chest's item container through the shared chest inventory UI and converts its contents
 * to and from save data. Start points the container at ChestInventory.instance. Interaction plays
 * the open sound and activates the container, and EndInteraction deactivates it. A chest registers
 * with SaveSystemRefContainer when enabled and unregisters when disabled, so only enabled chests
 * are listed there.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ChestInteraction : Interactable
{
    public bool canSetTag;
    public string tagChest;

    [Space(10)]
    public AudioClip openSound;

    Animator playerAnimator;
    CustomItemContainer customItemContainer;
    ControllerSettings settings;

    void Start() {
        playerAnimator = PlayerController.instance.GetComponent<Animator>();
        customItemContainer = GetComponent<CustomItemContainer>();
        customItemContainer.customInventory = ChestInventory.instance;
        settings = ControllerSettings.instance;
    }

    public override void Interaction() {
        base.Interaction();

        PlaySound();
        customItemContainer.Active();
    }

    public override void EndInteraction() {
        base.EndInteraction();
        customItemContainer.Unactive();
    }

    /// <summary>
    /// Copies each item's id, amount, damage and slot into a new list, together with the tag and
    /// world position, so the saved data does not share the live item list.
    /// </summary>
    public ChestData Save() {
        ChestData data = new ChestData();
        
        List<InventoryItem> items = customItemContainer.items;
        List<InventoryItemData> saveData = new List<InventoryItemData>();
        foreach(InventoryItem item in items) {
            InventoryItemData itemData = new InventoryItemData();
            itemData.itemID = item.item.id;
            itemData.amount = item.amount;
            itemData.damaged = item.damaged;
            itemData.slotID = item.slotID;

            saveData.Add(itemData);
        }

        data.items = saveData;
        data.tagChest = tagChest;
        data.pos = transform.position;

        return data;
    }

    public void Load(List<InventoryItemData> data, string tag) {
        // Fetched again here so loading works even before Start has run.
        customItemContainer = GetComponent<CustomItemContainer>();
        List<Item> items = SaveSystem.instance.allItems;
        customItemContainer.items.Clear();

        foreach(InventoryItemData item in data) {
            // First throws if no entry in allItems has the saved id.
            InventoryItem objectItem = new InventoryItem(items.First(x => x.id == item.itemID), item.amount, item.slotID, item.damaged);
            customItemContainer.items.Add(objectItem);
        }

        tagChest = tag;
    }

    void PlaySound() {
        if(openSound != null) {
            PlayerController.instance.GetComponent<AudioSource>().PlayOneShot(openSound, 0.35f);
        }
    }

    void OnEnable() {
        SaveSystemRefContainer.instance.AddToContainer(this);
    }

    void OnDisable() {
        SaveSystemRefContainer.instance.RemoveFromContainer(this);
    }
}
