/*
 * A journal row for a finished quest; JournalMenu creates one per done quest. Hovering recolors it
 * and plays a sound, and a click shows the quest in JournalMenu.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

public class DoneQuestSlot : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public Color normalColor = Color.white;
    public Color selectedColor = Color.white;

    Quest _quest;
    public Quest quest
    {
        set { _quest = value; SetName(); }
        get { return _quest; }
    }

    public TextMeshProUGUI questName;
    [Header("Sound Effect")]
    public AudioClip selectSound;
    public AudioClip clickSound;
    AudioSource audioSource;
    void Start()
    {
        audioSource = PlayerController.instance.GetComponent<AudioSource>();
    }
    /// <summary>
    /// There is no null check here, so the assigned quest must not be null.
    /// </summary>
    void SetName()
    {
        questName.text = _quest.GetName();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        questName.color = selectedColor;
        if (selectSound != null)
        {
            audioSource.PlayOneShot(selectSound);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        questName.color = normalColor;
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        questName.color = selectedColor;

        if (clickSound != null)
        {
            audioSource.PlayOneShot(clickSound);
        }

        JournalMenu.instance.SetQuestWindow(quest);
    }
}
