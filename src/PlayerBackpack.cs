/*
 * Registers the static instance in Awake and fetches its CustomInventory in Start.
 */
using UnityEngine;

public class PlayerBackpack : MonoBehaviour
{
	private CustomInventory backpackInventory;
	public static PlayerBackpack instance;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		backpackInventory = GetComponent<CustomInventory>();
	}
}
