using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Quest items the player carries apart from the inventory slots.
/// </summary>
public class QuestInventory : MonoBehaviour
{
	public List<Item> questItems = new List<Item>();

	public static QuestInventory instance;

	void Awake()
	{
		instance = this;
	}

	public bool CheckItem(int itemId)
	{
		return questItems.Exists(x => x.id == itemId);
	}
}
