using System.Collections.Generic;
using UnityEngine;


  /// <summary>
  /// Base class for inventories shown in custom slots. Assigning active runs ActiveInventory.
  /// </summary>
  public class CustomInventory : MonoBehaviour
    {

    [Header("Custom Inventory Items")]
    public List<InventoryItem> items = new List<InventoryItem>(); //list store the items
    public Transform slotsParent;

    bool _active;
    public bool active
    {
        get //get from the outside variable - called from a file from outside
        {
            return _active;
        }
        set //set from outside and get one value from outside the class
        {
            _active = value; //save this as a bool variable
            // This runs on every assignment, even when the value has not changed.
            ActiveInventory(); //send info about it was changed 
        }
    }


    public virtual void ActiveInventory() //fire it when you need
    {
        // Slots are refreshed only on activation. Deactivation triggers no refresh here.
        if (_active == true && Inventory.instance.onInventoryChangedCallback != null)
        {
            Inventory.instance.onInventoryChangedCallback.Invoke();
        }
    }
}
