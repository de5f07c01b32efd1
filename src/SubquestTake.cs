/*
 * Subquest asset from the Take menu, naming one Item.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Subquest", menuName = "Quest System/Subquests/Take")]
public class SubquestTake : Subquest
{
    [Space(10)]
    public Item item;
}
