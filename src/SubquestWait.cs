/*
 * Subquest asset from the Wait menu, carrying a number of days.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Subquest", menuName = "Quest System/Subquests/Wait")]
public class SubquestWait : Subquest
{
    [Space(10)]
    public int days;
}
