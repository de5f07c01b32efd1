/*
 * Subquest asset, created from the Camp menu, carrying a base_id.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Subquest", menuName = "Quest System/Subquests/Camp")]
public class SubquestCamp : Subquest
{
    [Space(10)]
    public int base_id;
}
