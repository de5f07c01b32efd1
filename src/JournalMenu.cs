/*
 * Builds the quest journal from QuestManager, QuestCheck and QuestInventory data. Active rebuilds
 * the done-quest and quest-item lists and then selects a quest, which fills the subquest list and
 * decides whether the dialogue button shows. The dialogue view lists the sentences of the selected
 * quest's finished talk subquests. Each list is emptied with AllObjects.DestroyInsideParent before
 * new slots are created, so repeated calls don't pile up rows, and selectedQuest links the two
 * views.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Linq;

public class JournalMenu : MonoBehaviour
{

    [Header("Current Quest")]
    public GameObject currentQuest;

    [Header("Windows")]
    public GameObject mainWindow;
    public GameObject dialoguesWindow;

    [Header("Done Quests")]
    public Transform DoneQuestsParent;
    public GameObject doneSlotPrefab;

    [Header("Selected Quest")]
    public TextMeshProUGUI selectedQuestName;
    public Transform subquestParent;
    public GameObject subquestSlotPrefab;

    [Header("Quest Items")]
    public Transform itemsParent;
    public GameObject itemSlotPrefab;

    [Header("Dialogues Menu")]
    public Transform dialogueParent;
    public GameObject dialogueSlotPrefab;
    public GameObject separatorPrefab;
    public GameObject dialogueButton;
    public Color playerColor = Color.white;
    public Color npcColor = Color.white;

    Quest selectedQuest;
    QuestManager questManager;
    public static JournalMenu instance;
    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        questManager = QuestManager.instance;


    }

    public void Active()
    {
        mainWindow.SetActive(true);
        dialoguesWindow.SetActive(false);
        GenearteQuestMenu();
        GenerateItemsMenu();

        if (questManager.currentQuest != null)
        {
            SetQuestWindow(questManager.currentQuest);
        }
        else
        {
            // Without a current quest the first entry of questManager.quests is shown, so that
            // list must not be empty here.
            SetQuestWindow(questManager.quests[0]);
        }

    }

    void GenearteQuestMenu()
    {
        currentQuest.GetComponent<CurrentQuestSlot>().quest = questManager.currentQuest;
        
        Quest[] doneQuests = QuestCheck.GetDoneQuests();
        // Reversed so the last quest in the array from GetDoneQuests is listed first.
        System.Array.Reverse(doneQuests);
        AllObjects.DestroyInsideParent(DoneQuestsParent);

        foreach (Quest quest in doneQuests)
        {
            GameObject slot = Instantiate(doneSlotPrefab, DoneQuestsParent);
            slot.GetComponent<DoneQuestSlot>().quest = quest;
        }

    }

    public void SetQuestWindow(Quest quest)
    {
        mainWindow.SetActive(true);
        dialoguesWindow.SetActive(false);
        selectedQuest = quest;
        selectedQuestName.text = quest.GetName();
        ShowDialogueButton();
        AllObjects.DestroyInsideParent(subquestParent);

        // Slots are added up to and including the first unfinished subquest: done, done, open,
        // open gives three slots, so later steps stay hidden.
        foreach (Subquest subquest in quest.subquests)
        {
            GameObject slot = Instantiate(subquestSlotPrefab, subquestParent);
            slot.GetComponent<SubquestMenuSlot>().subquest = subquest;
            if (!subquest.isDone)
            {
                break;
            }
        }

    }

    void GenerateItemsMenu()
    {
        AllObjects.DestroyInsideParent(itemsParent);

        foreach (Item item in QuestInventory.instance.questItems)
        {
            GameObject slot = Instantiate(itemSlotPrefab, itemsParent);
            slot.GetComponentInChildren<RawImage>().texture = item.icon;
            slot.GetComponentInChildren<TextMeshProUGUI>().text = item.GetName();
        }

    }

    /// <summary>
    /// The button shows only when some subquest is exactly of type SubquestTalk and done, the same
    /// test SetQuestDialogues uses to pick dialogues.
    /// </summary>
    void ShowDialogueButton()
    {
        foreach (Subquest subquest in selectedQuest.subquests)
        {
            if(subquest.GetType() == typeof(SubquestTalk) && subquest.isDone)
            {
                dialogueButton.SetActive(true);
                return;
            }
        }

        dialogueButton.SetActive(false);
    }

    /// <summary>
    /// Reads selectedQuest, so SetQuestWindow must have run before this is called.
    /// </summary>
    public void GenerateDialoguesWindow()
    {
        mainWindow.SetActive(false);
        dialoguesWindow.SetActive(true);
        SetQuestDialogues();
    }

    void SetQuestDialogues()
    {
        AllObjects.DestroyInsideParent(dialogueParent);
        foreach (Subquest subquest in selectedQuest.subquests)
        {
            if (subquest.GetType() == typeof(SubquestTalk) && subquest.isDone)
            {
                SubquestTalk talkSubquest = (SubquestTalk)subquest;
                Dialogue dialogue = ReadDialogues.GetDialogue(talkSubquest.dialogue_id);

                foreach (Sentence sentence in dialogue.sentences)
                {
                    GameObject dialogueSlot = Instantiate(dialogueSlotPrefab, dialogueParent);
                    DialogueSlot slot = dialogueSlot.GetComponent<DialogueSlot>();

                    // Player lines get their label from LanguageManager and playerColor; other
                    // lines get the talk subquest's NPC name and npcColor.
                    if (sentence.playerTalk)
                    {
                        slot.topText.text = LanguageManager.GetLangText("Player", 51, LangType.Menu);
                        slot.topText.color = playerColor;
                    }
                    else
                    {
                        slot.topText.text = talkSubquest.npc.GetName();
                        slot.topText.color = npcColor;
                    }

                    slot.bottomText.text = sentence.sentence;

                }

                // One separator follows each dialogue's sentences, marking where one talk subquest
                // ends.
                Instantiate(separatorPrefab, dialogueParent);
            }
        }
        
    }

    /// <summary>
    /// Rebuilds the quest view for the same quest, which also hides the dialogues window.
    /// </summary>
    public void CloseDialogues()
    {
        SetQuestWindow(selectedQuest);
    }
}
