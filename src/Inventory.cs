/*
 * Holds the player's item list and the two callbacks that slots subscribe to. Adding an item goes
 * through ItemManager and then fires the inventory and slot-bar refreshes.
 */
using UnityEngine;
using System.Collections.Generic;

public class Inventory : MonoBehaviour
{
    public Transform slotsParent;

    [Space(10)]
    public Transform dropItemPosition;

    public List<InventoryItem> items = new List<InventoryItem>();


    #region Singleton
	public static Inventory instance;

	void Awake ()

	{
		// Slots read this instance in their Start, so this assignment must happen first. If
		// several Inventory objects exist, the last one to run Awake wins.
		instance = this;
	}
	#endregion

     

    void Start () 
    {
       // Activating every child of slotsParent lets inactive slots run Start and subscribe to the
       // callbacks.
       allSlotsInitialization();
    }

    #region UpdateMenu

    public delegate void OnInventoryChanged();

	/// <summary>
	/// This delegate stays null until a slot subscribes, hence the null checks before each Invoke.
	/// </summary>
	public OnInventoryChanged onInventoryChangedCallback;

    public delegate void OnMenuChange();

	public OnMenuChange onMenuChangeCallback;



	
	#endregion


    public void allSlotsInitialization()

    {

		foreach (Transform slot in slotsParent)

		{
               slot.gameObject.SetActive(true);
		}
    }


    public void AddItemToInventory(Item item, int amount, int damaged)

    {

       ItemManager.AddItem(slotsParent, item, amount, damaged);

        if (onInventoryChangedCallback != null)

            onInventoryChangedCallback.Invoke();

        if (PlayerInventoryNavigation.instance.onSlotChangedCallback != null)

            PlayerInventoryNavigation.instance.onSlotChangedCallback.Invoke();
    }

    public void RefreshMenus()

    {
        // Slots subscribe DisableSlot to this callback, so firing it cancels any drag in progress.
        if (onMenuChangeCallback != null)

            onMenuChangeCallback.Invoke();
    }






}
