/*
 * Well that fills an empty bucket. When the selected bar slot holds an item tagged "EmptyBucket",
 * that slot's item becomes waterBucket, with a notification, sound and splash, and inventory
 * listeners are told. Anything else is ignored without a message.
 */
using UnityEngine;

public class WellInteraction : Interactable
{
    public AudioClip waterSound;
    public ParticleSystem splashEffect;
    public Item waterBucket;

    private AudioSource audioSource;
    private PlayerInventoryNavigation inventoryBar;
    private Inventory inventory;
    private Notification notification;

    void Start()
    {
        audioSource = PlayerController.instance.GetComponent<AudioSource>();
        inventoryBar = PlayerInventoryNavigation.instance;
        inventory = Inventory.instance;
        notification = Notification.instance;
    }

    public override void Interaction()
    {
        base.Interaction();
        SwapBucket();
        EndInteraction();
    }

    public override void EndInteraction()
    {
        base.EndInteraction();
    }

    void SwapBucket()
    {
        Slot slot = ItemManager.GetInventorySlotFromID(inventoryBar.selectedSlotID);

        // Checked before the tag, so an empty slot's item is never read.
        if (slot.empty)
            return;

        if (slot.inventoryItem.item.tag != "EmptyBucket")
            return;

        string text = "+1 " + waterBucket.GetName();
        notification.AddNotification(text, waterBucket.icon);
        audioSource.PlayOneShot(waterSound);
        // Only the item is replaced; the rest of the slot's data is left untouched.
        slot.inventoryItem.item = waterBucket;
        splashEffect.Play();

        // The callbacks fire so the views redraw with the filled bucket.
        if (Inventory.instance.onInventoryChangedCallback != null)
            Inventory.instance.onInventoryChangedCallback.Invoke();

        if (PlayerInventoryNavigation.instance.onSlotChangedCallback != null)
            PlayerInventoryNavigation.instance.onSlotChangedCallback.Invoke();
    }
}
