/*
 * Shows the backpack inventory's items as prefabs spawned under itemParent and switches their look
 * for the character menu. SetBackpack clears itemParent and spawns one prefab per inventory entry.
 * ChangeMaterials then flips the ChangeMaterial flags and enables or disables every
 * IBackpackAction child.
 */
using UnityEngine;

public class PlayerBackpackExtensions : MonoBehaviour
{

	public CustomInventory backpackInventory;
	public Transform itemParent;

	public static PlayerBackpackExtensions instance;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
	}

	public void SetBackpack()
	{
		AllObjects.DestroyInsideParent(itemParent);

		foreach (var item in backpackInventory.items)
		{
			BackpackItem backpackItem = (BackpackItem)item.item;
			// Passing false keeps the prefab's local pose relative to itemParent instead of its
			// world pose.
			Instantiate(backpackItem.itemPrefab, itemParent, false);
		}
		
		if(PlayerMenu.instance.characterWindow.activeSelf)
		{
			ChangeMaterials(false);
		}
	}

	public bool HasCorrectSlot(Item item)
	{
		if(!IsBackpackItem(item))
			return false;

		return true;
	}

	private bool IsBackpackItem(Item item)
	{
		if(item.GetType() == typeof(BackpackItem))
			return true;

		return false;
	}

	public void ChangeMaterials(bool outline)
	{
		foreach (var item in itemParent.GetComponentsInChildren<ChangeMaterial>())
		{
			// The menu view (outline false) turns special materials on and item actions off.
			item.useSpecialMaterial = !outline;
		}
		SetBackpackItems(outline);
	}

	private void SetBackpackItems(bool value)
	{
		foreach (var item in itemParent.GetComponentsInChildren<IBackpackAction>())
		{
			if(value)
			{
				item.enableItem();
			}
			else
			{
				item.disableItem();
			}
		}
	}

	public void RefreshBackpackSlots()
	{
		foreach (Transform item in GetComponent<CustomInventory>().slotsParent)
		{
			var backpackSlot = item.GetComponent<BackpackSlot>();
			backpackSlot.ForceRefresh();
		}
	}

}
