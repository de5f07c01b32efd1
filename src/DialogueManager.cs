using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Shows a dialogue line by line; Interact or a click moves on. The player is held still meanwhile,
/// and the end of the dialogue completes a talk subquest.
/// </summary>
public class DialogueManager : MonoBehaviour
{
    public GameObject dialogueWindow;
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI sentenceText;

    [HideInInspector]
    public bool isTalking;

    private Queue<Sentence> sentences = new Queue<Sentence>();
    private string npcName;
    private int startFrame;

    public static DialogueManager instance;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        // The press that started the dialogue does not also skip its first line.
        if (!isTalking || Time.frameCount == startFrame) return;

        if (Input.GetButtonDown("Interact") || Input.GetMouseButtonDown(0))
        {
            NextSentence();
        }
    }

    public void StartDialogue(Dialogue dialogue, string npcName)
    {
        this.npcName = npcName;
        sentences = new Queue<Sentence>(dialogue.sentences);
        isTalking = true;
        startFrame = Time.frameCount;

        ControllerSettings.instance.setInteractionFlags = true;
        dialogueWindow.SetActive(true);
        NextSentence();
    }

    void NextSentence()
    {
        if (sentences.Count == 0)
        {
            EndDialogue();
            return;
        }

        Sentence sentence = sentences.Dequeue();
        nameText.text = sentence.playerTalk ? LanguageManager.GetLangText("Player", 51, LangType.Menu) : npcName;
        sentenceText.text = sentence.sentence;
    }

    void EndDialogue()
    {
        isTalking = false;
        dialogueWindow.SetActive(false);
        ControllerSettings.instance.setInteractionFlags = false;

        // Only talk subquests give NPCs a dialogue, so finishing one completes the current talk step.
        Subquest subquest = QuestCheck.GetCurrentSubquest();
        if (subquest == null || subquest.GetType() != typeof(SubquestTalk)) return;

        Item item = ((SubquestTalk)subquest).endTalkItem;
        if (item != null)
        {
            QuestInventory.instance.questItems.Add(item);
            Notification.instance.AddNotification("+ " + item.GetName(), item.icon);
        }
        QuestCheck.SetSubquestDone();
    }
}
