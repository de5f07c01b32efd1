/*
 * Builds the runtime quest list and tracks the current quest, its HUD panel, notifications and
 * scene events. Awake loads every Quest asset from Resources/Quests, copies each one with its
 * subquests, marks the quests before StartQuestId as done and hands the current one to QuestCheck.
 * Subquests trigger scene objects by name through questEvents.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using TMPro;

public class QuestManager : MonoBehaviour
{
    public static QuestManager instance;
    /// <summary>
    /// One-based: a value of 1 starts at quests[0].
    /// </summary>
    public int StartQuestId = 1;
    public List<Quest> quests = new List<Quest>();
    public Quest currentQuest;

    [Header("Sounds")]
    public AudioClip questSound;

    [Header("Current Quest GUI")]
    public GameObject currentQuestMain;
    public TextMeshProUGUI questName;
    public TextMeshProUGUI subquestName;

    [Header("Quest Events")]
    public QuestEvent[] questEvents;

    private AudioSource audioSource;

    private void Awake()
    {
        instance = this;

        LoadQuests();

        StartFromQuest(StartQuestId - 1);
    }

    private void Start()
    {
        audioSource = PlayerController.instance.GetComponent<AudioSource>();
    }


    private void LoadQuests()
    {
        Quest[] allQuests = Resources.LoadAll("Quests", typeof(Quest)).Cast<Quest>().ToArray();

        foreach (Quest quest in allQuests)
        {
            // Copying the quest and its subquests means runtime flags such as isDone change the
            // copies, not the loaded assets.
            var realQuest = Instantiate(quest);

            for (int i = 0; i < quest.subquests.Length; i++)
            {
                var realSubquest = Instantiate(quest.subquests[i]);
                realQuest.subquests[i] = realSubquest;
            }

            quests.Add(realQuest);
        }
    }

    /// <summary>
    /// Example: id 2 marks quests[0] and quests[1] done and makes quests[2] current; id 0 marks
    /// none.
    /// </summary>
    private void StartFromQuest(int id)
    {
        for (int i = 0; i < id; i++)
        {
            if (i < id)
            {
                quests[i].isDone = true;
            }
        }

        currentQuest = quests[id];
        QuestCheck.SetNewQuest();
    }

    public void QuestNotification()
    {
        // Needs the audioSource that Start takes from the player.
        audioSource.PlayOneShot(questSound);
        AddNotification("Quest Updated", 8);
    }

    private void AddNotification(string text, int id)
    {
        Message message = new Message();
        message.text = LanguageManager.GetNotification(text, id);

        message.icon = Notification.instance.Quest;

        // Queued on Notification with the quest icon; the id is passed with the text to
        // LanguageManager.GetNotification.
        Notification.instance.messages.Add(message);
    }




    //In-game Window
    public void SetCurrentQuestWindow()
    {
        Subquest subquest = QuestCheck.GetCurrentSubquest();

        if (currentQuest == null)
        {
            currentQuestMain.SetActive(false);
            return;
        }


        questName.text = currentQuest.GetName();
        subquestName.text = subquest.GetName();

        currentQuestMain.SetActive(true);
    }

    public void SetSubquestEvents(Subquest subquest)
    {
        foreach (string eventN in subquest.events)
        {
            CheckEvent(eventN);
        }
    }

    private void CheckEvent(string name)
    {
        // With duplicate names the first entry wins; a missing name is only logged.
        QuestEvent questEvent = questEvents.Where(x => x.name == name).FirstOrDefault();

        if (questEvent == null)
        {
            Debug.Log("Event " + name + " does not exist!");
            return;
        }

        questEvent.gameEvent.SetActive(true);
    }
}

[System.Serializable]
public class QuestEvent
{
    public string name;
    public GameObject gameEvent;
}
