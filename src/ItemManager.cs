using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Inventory operations on slots and item lists. An inventory is given by the parent of its slots;
/// a slot's id is its child index there.
/// </summary>
public static class ItemManager
{
	public const int maxStack = 20;

	/// <summary>
	/// True when all of amount fits; fits is how many fit, at most amount.
	/// </summary>
	public static bool CanAddItem(Transform slotsParent, Item item, int amount, out int fits)
	{
		List<InventoryItem> items = GetList(slotsParent);
		fits = 0;

		for (int i = 0; i < slotsParent.childCount; i++)
		{
			int? index = FindIndexBySlot(items, i);

			if (index == null)
				fits += item.stackable ? maxStack : 1;
			else if (item.stackable && items[index.Value].item.id == item.id)
				fits += Mathf.Max(0, maxStack - items[index.Value].amount);
		}

		bool allFit = fits >= amount;
		fits = Mathf.Min(fits, amount);
		return allFit;
	}

	/// <summary>
	/// Fills stacks of the same item first, then empty slots, in slot order; what does not fit is
	/// not added.
	/// </summary>
	public static void AddItem(Transform slotsParent, Item item, int amount, int damaged)
	{
		List<InventoryItem> items = GetList(slotsParent);

		for (int i = 0; i < slotsParent.childCount && amount > 0 && item.stackable; i++)
		{
			int? index = FindIndexBySlot(items, i);

			if (index != null && items[index.Value].item.id == item.id)
			{
				int added = Mathf.Clamp(maxStack - items[index.Value].amount, 0, amount);
				items[index.Value].amount += added;
				amount -= added;
			}
		}

		for (int i = 0; i < slotsParent.childCount && amount > 0; i++)
		{
			if (FindIndexBySlot(items, i) != null)
				continue;

			int added = item.stackable ? Mathf.Min(amount, maxStack) : 1;
			items.Add(new InventoryItem(item, added, i, damaged));
			amount -= added;
		}
	}

	public static int? FindIndexBySlot(List<InventoryItem> items, int slotIndex)
	{
		int index = items.FindIndex(x => x.slotID == slotIndex);
		return index < 0 ? (int?)null : index;
	}

	public static Slot GetInventorySlotFromID(int slotID)
	{
		return Inventory.instance.slotsParent.GetChild(slotID).GetComponent<Slot>();
	}

	/// <summary>
	/// True when the player's slot holds an item of exactly this type.
	/// </summary>
	public static bool CheckItemType(int slotID, System.Type type)
	{
		Slot slot = GetInventorySlotFromID(slotID);
		return !slot.empty && slot.inventoryItem.item.GetType() == type;
	}

	/// <summary>
	/// Removes the slot's item from its list; the slot keeps it in inventoryItem.
	/// </summary>
	public static void ClearSlot(Slot slot)
	{
		slot.slotList.Remove(slot.inventoryItem);
		slot.empty = true;
	}

	public static void TakeOneFromSlot(Slot slot)
	{
		int taken;
		TakeAmountFromSlot(slot, 1, out taken);
	}

	/// <summary>
	/// Takes up to amount; taken is what the stack gave.
	/// </summary>
	public static void TakeAmountFromSlot(Slot slot, int amount, out int taken)
	{
		taken = Mathf.Min(amount, slot.inventoryItem.amount);
		slot.inventoryItem.amount -= taken;

		if (slot.inventoryItem.amount <= 0)
			ClearSlot(slot);
	}

	/// <summary>
	/// Moves a custom inventory slot's item (chest, armour, backpack) into the player's inventory,
	/// as much as fits.
	/// </summary>
	public static void AddFromCustomInventory(Slot slot)
	{
		Transform slotsParent = Inventory.instance.slotsParent;
		InventoryItem inventoryItem = slot.inventoryItem;
		int fits;

		CanAddItem(slotsParent, inventoryItem.item, inventoryItem.amount, out fits);
		AddItem(slotsParent, inventoryItem.item, fits, inventoryItem.damaged);
		inventoryItem.amount -= fits;

		if (inventoryItem.amount <= 0)
			ClearSlot(slot);
	}

	/// <summary>
	/// Moves half of the stack (rounded down) into the first empty slot of the same inventory.
	/// </summary>
	public static void SplitItem(Slot slot)
	{
		InventoryItem inventoryItem = slot.inventoryItem;
		int half = inventoryItem.amount / 2;
		int slotCount = slot.transform.parent.childCount;

		for (int i = 0; i < slotCount && half > 0; i++)
		{
			if (FindIndexBySlot(slot.slotList, i) != null)
				continue;

			inventoryItem.amount -= half;
			slot.slotList.Add(new InventoryItem(inventoryItem.item, half, i, inventoryItem.damaged));
			return;
		}
	}

	/// <summary>
	/// Gathers the other stacks of the same item in this inventory into this slot.
	/// </summary>
	public static void MergeItem(Slot slot)
	{
		List<InventoryItem> items = slot.slotList;

		for (int i = items.Count - 1; i >= 0; i--)
		{
			if (items[i] != slot.inventoryItem && Pour(items[i], slot.inventoryItem))
				items.RemoveAt(i);
		}
	}

	/// <summary>
	/// Joins partial stacks of the player's inventory, pouring later slots into earlier ones.
	/// </summary>
	public static void RestackInventory()
	{
		List<InventoryItem> items = Inventory.instance.items;
		items.Sort((a, b) => a.slotID.CompareTo(b.slotID));

		for (int i = 0; i < items.Count; i++)
		{
			for (int j = items.Count - 1; j > i; j--)
			{
				if (Pour(items[j], items[i]))
					items.RemoveAt(j);
			}
		}
	}

	/// <summary>
	/// Finds another hotbar slot holding a Weapon.
	/// </summary>
	public static bool GetWeaponSlot(ref int newSlot, int currentSlotID)
	{
		for (int i = 0; i < PlayerInventoryNavigation.instance.slotCount; i++)
		{
			if (i != currentSlotID && CheckItemType(i, typeof(Weapon)))
			{
				newSlot = i;
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Puts the armour into the armour slot of its type, swapping out what was worn there.
	/// </summary>
	public static void AddArmor(Slot slot)
	{
		PlayerArmor playerArmor = PlayerArmor.instance;
		int targetIndex = playerArmor.GetTargetIndex((Armor)slot.inventoryItem.item);
		Slot armorSlot = playerArmor.armorInventory.slotsParent.GetChild(targetIndex).GetComponent<Slot>();

		armorSlot.DragAndDrop(slot, armorSlot);
	}

	/// <summary>
	/// Puts the item into the first free backpack slot, or swaps it with the first one when all are
	/// taken.
	/// </summary>
	public static void AddBackpackItem(Slot slot)
	{
		Transform slotsParent = PlayerBackpackExtensions.instance.backpackInventory.slotsParent;
		Slot target = slotsParent.GetChild(0).GetComponent<Slot>();

		foreach (Transform child in slotsParent)
		{
			if (child.GetComponent<Slot>().empty)
			{
				target = child.GetComponent<Slot>();
				break;
			}
		}

		target.DragAndDrop(slot, target);
	}

	// The slots of one inventory all point at its item list.
	static List<InventoryItem> GetList(Transform slotsParent)
	{
		return slotsParent.GetChild(0).GetComponent<Slot>().slotList;
	}

	// Moves what fits of from into the stack to; true when from is used up.
	public static bool Pour(InventoryItem from, InventoryItem to)
	{
		if (from.item.id != to.item.id || !to.item.stackable)
			return false;

		int moved = Mathf.Clamp(maxStack - to.amount, 0, from.amount);
		to.amount += moved;
		from.amount -= moved;

		return from.amount <= 0;
	}
}
