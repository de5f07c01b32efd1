/*
 * Subquest asset, created from the Craft menu, naming one CraftingItem.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Subquest", menuName = "Quest System/Subquests/Craft")]
public class SubquestCraft : Subquest
{
    public CraftingItem item;
}
