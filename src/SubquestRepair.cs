/*
 * Subquest asset from the Reapir menu entry, carrying a machine_id.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Subquest", menuName = "Quest System/Subquests/Reapir")]
public class SubquestRepair : Subquest
{
    [Space(10)]
    public int machine_id;
}
