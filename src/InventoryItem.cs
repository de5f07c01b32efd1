/*
 * Serializable record of one inventory entry, holding an item, its amount, a slotID and a damaged
 * value.
 */
using UnityEngine;

[System.Serializable]

public class InventoryItem 
{
  
    public Item item;
    public int amount;
    public int slotID;

    public int damaged;

    public InventoryItem (Item _item, int _amount, int _slotID, int _dameged)

    {
        item = _item;
        amount = _amount;
        slotID = _slotID;
        damaged = _dameged;
    }
}
