using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

/// <summary>
/// Base of the UI item slots: shows the entry of slotList whose slotID is this slot's index, and
/// holds the drag, drop and use steps the slot kinds share.
/// </summary>
public class Slot : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
	public RawImage icon;
	public TextMeshProUGUI amount;
	public Color damagedColor = Color.red;

	[HideInInspector]
	public List<InventoryItem> slotList;
	[HideInInspector]
	public int index;
	[HideInInspector]
	public InventoryItem inventoryItem;

	bool _empty = true;
	/// <summary>
	/// Setting it true hides the icon and count; inventoryItem keeps the last item.
	/// </summary>
	public bool empty
	{
		get { return _empty; }
		set
		{
			_empty = value;

			if (_empty)
			{
				icon.gameObject.SetActive(false);
				amount.enabled = false;
			}
		}
	}

	/// <summary>
	/// The slot's index is its place among its siblings, as slot ids are.
	/// </summary>
	public virtual void Initialization()
	{
		index = transform.GetSiblingIndex();
		empty = true;
	}

	/// <summary>
	/// Tints the icon from white (damaged 100) toward damagedColor (damaged 0).
	/// </summary>
	public void SetDamageColor()
	{
		icon.color = Color.Lerp(damagedColor, Color.white, inventoryItem.damaged / 100f);
	}

	public virtual void OnBeginDrag(PointerEventData eventData)
	{
		InteractionInfo.instance.isDragging = true;
		CharacterMenu.instance.HideInfoWindow();
	}

	public virtual void OnDrag(PointerEventData eventData)
	{
		// Subclasses move their icon.
	}

	public virtual void OnEndDrag(PointerEventData eventData)
	{
		InteractionInfo.instance.isDragging = false;
	}

	/// <summary>
	/// Moves the dragged item into the drop slot: onto an empty slot, into a stack of the same item
	/// up to the stack limit, or swapped with the item there. Lists may differ.
	/// </summary>
	public void DragAndDrop(Slot drag, Slot drop)
	{
		InventoryItem dragItem = drag.inventoryItem;
		int? dropIndex = ItemManager.FindIndexBySlot(drop.slotList, drop.index);

		if (dropIndex == null)
		{
			drag.slotList.Remove(dragItem);
			dragItem.slotID = drop.index;
			drop.slotList.Add(dragItem);
			drag.empty = true;
			return;
		}

		InventoryItem dropItem = drop.slotList[dropIndex.Value];

		if (dropItem.item.id == dragItem.item.id && dropItem.item.stackable)
		{
			if (ItemManager.Pour(dragItem, dropItem))
			{
				drag.slotList.Remove(dragItem);
				drag.empty = true;
			}
			return;
		}

		drag.slotList.Remove(dragItem);
		drop.slotList.Remove(dropItem);
		dragItem.slotID = drop.index;
		dropItem.slotID = drag.index;
		drag.slotList.Add(dropItem);
		drop.slotList.Add(dragItem);
	}

	/// <summary>
	/// Drops this slot's item on the ground in front of the player.
	/// </summary>
	public void Drop()
	{
		ItemPackage itemPackage = DropManager.instance.DropPackage(inventoryItem.item, inventoryItem.amount, Inventory.instance.dropItemPosition.position);
		itemPackage.damaged = inventoryItem.damaged;

		ItemManager.ClearSlot(this);

		if (Inventory.instance.onInventoryChangedCallback != null)
			Inventory.instance.onInventoryChangedCallback.Invoke();

		if (PlayerInventoryNavigation.instance.onSlotChangedCallback != null && PlayerInventoryNavigation.instance.canUseSlotBar)
			PlayerInventoryNavigation.instance.onSlotChangedCallback.Invoke();
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		if (!empty && !InteractionInfo.instance.isDragging)
			CharacterMenu.instance.ShowInfoWindow(inventoryItem);
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		CharacterMenu.instance.HideInfoWindow();
	}

	/// <summary>
	/// A right click uses an item of the player's inventory: eat, drink, equip.
	/// </summary>
	public void OnPointerClick(PointerEventData eventData)
	{
		if (eventData.button == PointerEventData.InputButton.Right && !empty && slotList == Inventory.instance.items)
			UseItem.Use(this);
	}
}
