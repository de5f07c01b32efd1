/*
 * Answers inventory questions against the player's Inventory list and removes items from it.
 * Counts are summed over every entry sharing the item's id, so stacks split across several slots
 * count together; crafting checks need every requirement met, table checks also compare the three
 * skill levels, and removal drains matching entries in list order.
 */
using System.Collections.Generic;
using UnityEngine;

public static class CheckInventory
{
    /// <summary>
    /// Example: stacks of 5 and 3 of the same id return 8; an item absent from the inventory
    /// returns 0.
    /// </summary>
    public static int CheckItemAmount(Item item)
    {
        Inventory instance = Inventory.instance;

        int amount = 0;

        int itemsLength = instance.items.Count;
        for (int i = 0; i < itemsLength; i++)
        {
            if (item.id == instance.items[i].item.id)
            {
                amount += instance.items[i].amount;
            }
        }

        return amount;
    }

    public static bool CheckIsAvailable(CraftingItem item)
    {

        // Fails on the first requirement short of stock; an empty requirement array returns true.
        int requiredItemsLength = item.requiredItems.Length;

        for (int i = 0; i < requiredItemsLength; i++) // required items element
        {
            if (CheckOneItem(item.requiredItems[i].item, item.requiredItems[i].amount) == false)
            {
                return false;
            }
        }

        return true;


    }

    public static bool CheckIsAvailable(TableItem item)
    {

        int requiredItemsLength = item.required.Length;

        for (int i = 0; i < requiredItemsLength; i++) // required items element
        {
            if (CheckOneItem(item.required[i].item, item.required[i].amount) == false)
            {
                return false;
            }
        }


        //check skills

        PlayerSkills playerSkills = PlayerSkills.instance;

        // Any one skill below the table item's requirement fails the check, even when every
        // required item is present.
        if (playerSkills.technology < item.technology || playerSkills.alchemy < item.alchemy || playerSkills.blacksmithing < item.blacksmithing)
        {
            return false;
        }

       



        return true;

    }

    static bool CheckOneItem(Item item, int requiredAmount)
    {

        Inventory instance = Inventory.instance;

        int amount = 0;

        int itemsLength = instance.items.Count;
        for (int i = 0; i < itemsLength; i++)
        {
            if (item.id == instance.items[i].item.id)
            {
                amount += instance.items[i].amount;
            }
        }


        if (amount >= requiredAmount)
        {
            return true;
        }

        return false;
    }


    //Take method
    public static void TakeItemFromInventory(Item item, int amount)
    {
        Inventory instance = Inventory.instance;
        int returnedValue = 0;

        List<Slot> clearList = new List<Slot>();

        foreach (InventoryItem inventoryItem in instance.items)
        {
            if (inventoryItem.item.id == item.id)
            {
                // Example: asking for 7 with matching stacks of 5 then 4: the first stack (5 <= 7)
                // is used up and its slot queued, leaving 2; the second (4 > 2) drops to 2 and
                // amount reaches 0.
                if (inventoryItem.amount > amount) //if has more items then required
                {
                    returnedValue += amount;
                    inventoryItem.amount -= amount;
                    amount = 0;

                }
                else if (inventoryItem.amount <= amount) //if has less items then required
                {
                    returnedValue += inventoryItem.amount;
                    amount -= inventoryItem.amount;

                    Slot slot = ItemManager.GetInventorySlotFromID(inventoryItem.slotID);
                    clearList.Add(slot);

                }

                // Queued slots are cleared together, and only at the moment the requested amount
                // reaches zero.
                if (amount == 0)
                {
                    ClearSlotList(clearList);

                    return;


                }

            }
        }
    }

    static void ClearSlotList(List<Slot> slots)
    {
        foreach (Slot slot in slots)
        {
            ItemManager.ClearSlot(slot);
        }
    }
}
