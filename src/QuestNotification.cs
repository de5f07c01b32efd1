/*
 * AddMessage appends a localized title and the quest's name to a queue. Update shows the oldest
 * entry, keeps the window up for showTime seconds and then hides it. The next entry appears on the
 * following frame.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Quest banner: "New Quest" or "Quest Completed" with the quest name, queued one after another.
/// </summary>
public class QuestNotification : MonoBehaviour
{
    public GameObject questWindow;
    public TextMeshProUGUI typeText;
    public TextMeshProUGUI questNameText;
    public float showTime = 4f;

    private List<string[]> messages = new List<string[]>();
    private float timer;

    public static QuestNotification instance;

    void Awake()
    {
        instance = this;
    }

    public void AddMessage(QuestType type, Quest quest)
    {
        string title;
        switch (type)
        {
            case QuestType.New: title = LanguageManager.GetNotification("New Quest", 25); break;
            case QuestType.Done: title = LanguageManager.GetNotification("Quest Completed", 26); break;
            // Any type other than New and Done shows the update title.
            default: title = LanguageManager.GetNotification("Quest Updated", 8); break;
        }
        // Only the two strings are queued, so later changes to the quest don't alter a waiting
        // banner.
        messages.Add(new string[] { title, quest.GetName() });
    }

    void Update()
    {
        if (timer > 0f)
        {
            // Unscaled time lets the banner count down while the game is paused with timeScale 0.
            timer -= Time.unscaledDeltaTime;
            if (timer <= 0f) questWindow.SetActive(false);
            // Returning also on the frame the banner hides leaves one frame without a banner
            // before the next one shows.
            return;
        }

        if (messages.Count == 0) return;

        typeText.text = messages[0][0];
        questNameText.text = messages[0][1];
        messages.RemoveAt(0);
        questWindow.SetActive(true);
        timer = showTime;
    }
}
