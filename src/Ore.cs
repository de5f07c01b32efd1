/*
 * Inventory item asset for ore, naming the item it becomes and that item's icon.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Ore", menuName = "Inventory/Ore")]
public class Ore : Item
{
	public Item readyItem;          // smelted result
	public Sprite readyItemIcon;
}
