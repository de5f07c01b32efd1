using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Lines the player says, shown one after another above the HUD.
/// </summary>
public class PlayerNotification : MonoBehaviour
{
    public GameObject messageWindow;
    public TextMeshProUGUI messageText;
    public float showTime = 3f;

    /// <summary>
    /// Ids of spoken lines kept in the save.
    /// </summary>
    [HideInInspector]
    public List<int> displayedNotifications = new List<int>();

    private List<string> messages = new List<string>();
    private string currentMessage;
    private float timer;

    public static PlayerNotification instance;

    void Awake()
    {
        instance = this;
    }

    public void AddMessage(string text)
    {
        messages.Add(text);
    }

    /// <summary>
    /// Skips a line that is already showing or waiting, so repeats do not stack.
    /// </summary>
    public void AddMessageOnce(string text)
    {
        if (text == currentMessage || messages.Contains(text)) return;
        AddMessage(text);
    }

    void Update()
    {
        if (timer > 0f)
        {
            timer -= Time.unscaledDeltaTime;
            if (timer > 0f) return;
            messageWindow.SetActive(false);
            currentMessage = null;
        }

        if (messages.Count == 0) return;

        currentMessage = messages[0];
        messages.RemoveAt(0);
        messageText.text = currentMessage;
        messageWindow.SetActive(true);
        timer = showTime;
    }
}
