/*
 * Applies a used inventory slot's item according to its exact runtime type: armor is equipped,
 * food eaten, potions handed to PotionManager and backpack items equipped. Use calls all four
 * handlers, and each returns early unless the item's type matches its own. Every handler that acts
 * fires the inventory-changed callback. It also fires the slot-changed callback when the slot bar
 * is usable, so listeners such as the tool display refresh.
 */
using UnityEngine;

public static class UseItem
{
    public static void Use(Slot slot)
    {
        Equip(slot);
        Eat(slot);
        UsePotion(slot);
        EquipBackpackItem(slot);
    }

    private static void Eat(Slot slot) // function to eat
    {
        Item item = slot.inventoryItem.item;

        if (item.GetType() != typeof(Food)) 
            return;

        PlayerStats stats = PlayerStats.instance;

        // Food is refused only when hunger and health are both full; if either is below max, it is
        // eaten.
        if (stats.currentHunger == stats.maxHunger && stats.currentHealth == stats.maxHealth) 
            return;

        Food food = (Food)item;

        // update player hunger and health
        stats.currentHunger += food.foodPoints;
        stats.currentHealth += food.healthPoints;

        // take the food 
        ItemManager.TakeOneFromSlot(slot);
        // The points and icon come from the local food reference, which was read before the slot
        // was decremented.
        AddNotification(("-" + food.foodPoints + " " + LanguageManager.GetNotification("Hunger", 5)), food.icon);

        int audioCount = stats.eatSound.Length;
        // Random.Range with ints excludes the upper bound, so the index runs from 0 to Length - 1.
        int randomAudio = Random.Range(0, audioCount);
        stats.GetComponent<AudioSource>().PlayOneShot(stats.eatSound[randomAudio]);

        // trigger events
        if (Inventory.instance.onInventoryChangedCallback != null) Inventory.instance.onInventoryChangedCallback.Invoke();

        // The slot-changed callback is skipped when canUseSlotBar is false, though the inventory
        // callback above still fires.
        if (PlayerInventoryNavigation.instance.onSlotChangedCallback != null && PlayerInventoryNavigation.instance.canUseSlotBar) PlayerInventoryNavigation.instance.onSlotChangedCallback.Invoke();
    }

    private static void Equip(Slot slot) // function to equip armor to armor slots
    {
        Item item = slot.inventoryItem.item; 

        if (item.GetType() != typeof(Armor)) 
            return;

        // equip armor
        PlayerArmor.instance.RefreshArmorSlots();
        ItemManager.AddArmor(slot);
        // The notification is skipped while the player menu is open.
        if (!PlayerMenu.instance.IsPlayerMenuActive()) AddNotification(LanguageManager.GetNotification("Equipped", 6), item.icon);

        // trigger events
        if (Inventory.instance.onInventoryChangedCallback != null) Inventory.instance.onInventoryChangedCallback.Invoke();

        if (PlayerInventoryNavigation.instance.onSlotChangedCallback != null && PlayerInventoryNavigation.instance.canUseSlotBar) PlayerInventoryNavigation.instance.onSlotChangedCallback.Invoke();

        // check and set armor
        PlayerArmor.instance.SetArmor();
    }

    private static void UsePotion(Slot slot) // function to use potions
    {
        Item item = slot.inventoryItem.item;

        if (item.GetType() != typeof(Potion)) 
        return;

        Potion potion = (Potion)item;

        // The potion type picks the PotionManager method; whichever branch runs, the potion is
        // then taken from the slot.
        if (potion.type == EffectType.Health)
            PotionManager.instance.AddHealthPotion(potion);
        else if (potion.type == EffectType.Armor)
            PotionManager.instance.AddArmorPotion(potion);
        else if (potion.type == EffectType.Oxygen)
            PotionManager.instance.AddOxygenPotion(potion);

        ItemManager.TakeOneFromSlot(slot);        
        AddNotification(LanguageManager.GetNotification("Used", 7), item.icon);

        // trigger events
        if (Inventory.instance.onInventoryChangedCallback != null) Inventory.instance.onInventoryChangedCallback.Invoke();

        if (PlayerInventoryNavigation.instance.onSlotChangedCallback != null && PlayerInventoryNavigation.instance.canUseSlotBar) PlayerInventoryNavigation.instance.onSlotChangedCallback.Invoke();
    }

    private static void EquipBackpackItem(Slot slot) // function to equip items to backpack slots
    {
        if (slot.inventoryItem.item.GetType() != typeof(BackpackItem)) 
            return;

        // equip backpack item
        PlayerBackpackExtensions.instance.RefreshBackpackSlots();
        ItemManager.AddBackpackItem(slot);

        // trigger events
        if (Inventory.instance.onInventoryChangedCallback != null) Inventory.instance.onInventoryChangedCallback.Invoke();

        if (PlayerInventoryNavigation.instance.onSlotChangedCallback != null && PlayerInventoryNavigation.instance.canUseSlotBar) PlayerInventoryNavigation.instance.onSlotChangedCallback.Invoke();

        // check and set backpack
        PlayerBackpackExtensions.instance.SetBackpack();
    }

    private static void AddNotification(string text, Texture icon)
    {
        Message message = new Message();
        message.text = text;
        message.icon = icon;

        // The message is only appended to the Notification singleton's list.
        Notification.instance.messages.Add(message);
    }
}
