/*
 * Subquest asset from the Talk menu, holding an npc, a dialogue_id and an endTalkItem.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Subquest", menuName = "Quest System/Subquests/Talk")]
public class SubquestTalk : Subquest
{
    [Space(10)]
    public InteractableItem npc;
    public int dialogue_id;

    [Space(10)]
    public Item endTalkItem;
}
