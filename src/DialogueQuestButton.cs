/*
 * Clicking this object switches the journal to the dialogues view of the selected quest.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DialogueQuestButton : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        JournalMenu.instance.GenerateDialoguesWindow();
    }
}
