/*
 * Subquest asset from the Give menu, holding an item and an id.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Subquest", menuName = "Quest System/Subquests/Give")]
public class SubquestGive : Subquest
{
    [Space(10)]
    public Item item;
    public int id;
}
