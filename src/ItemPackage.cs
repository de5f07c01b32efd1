/*
 * Carries an item, amount and damaged value, for example to a world pickup. If damaged is omitted,
 * it defaults to 100.
 */
using UnityEngine;

[System.Serializable]
public class ItemPackage 
{
    
    public Item item;
    public int amount;

    public int damaged;


    public ItemPackage(Item _item, int _amount, int _damaged = 100)

    {
        item = _item;
        amount = _amount;
        damaged =_damaged;
    }


}
