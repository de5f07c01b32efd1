/*
 * A journal row for the current quest. Assigning quest updates its label, hovering recolors it and
 * plays a sound, and clicking opens that quest in JournalMenu. Sounds play through the player's
 * AudioSource, fetched in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

public class CurrentQuestSlot : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public Color normalColor = Color.white;
    public Color selectedColor = Color.white;

    Quest _quest;
    public Quest quest
    {
        // The setter refreshes the label at once, so the row always shows the last assigned quest.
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
    /// A null quest shows "-" instead of a name.
    /// </summary>
    void SetName()
    {
        if(quest != null)
        {
            questName.text = _quest.GetName();
            return;
        }
        questName.text = "-";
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
    /// <summary>
    /// The highlight color stays after a click; with no quest set, a click only plays the sound.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        questName.color = selectedColor;

        if (clickSound != null)
        {
            audioSource.PlayOneShot(clickSound);
        }

        if (quest != null)
        {
            JournalMenu.instance.SetQuestWindow(quest);
        }
    }
}
