/*
 * Subquest asset, created from the Take Blueprint menu, naming one craftingItem.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Subquest", menuName = "Quest System/Subquests/Take Blueprint")]
public class SubquestBlueprint : Subquest
{
    [Space(10)]
    public CraftingItem craftingItem;
}
