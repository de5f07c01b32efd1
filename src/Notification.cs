using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// HUD toast feed: queued messages are shown one after another, each for showTime real seconds.
/// </summary>
public class Notification : MonoBehaviour
{
    public GameObject notificationWindow;
    public TextMeshProUGUI notificationText;
    public RawImage notificationIcon;
    public float showTime = 2f;

    [Header("Icons")]
    public Texture Quest;
    public Texture Hammer;
    public Texture Axe;
    public Texture Pickaxe;
    public Texture Arrow;
    public Texture Shovel;
    public Texture Cancel;
    public Texture Crystal;
    public Texture yellowBook;
    public Texture greenBook;
    public Texture redBook;

    [HideInInspector]
    public List<Message> messages = new List<Message>();

    private float timer;

    public static Notification instance;

    void Awake()
    {
        instance = this;
    }

    public void AddNotification(string text, Texture icon)
    {
        Message message = new Message();
        message.text = text;
        message.icon = icon;
        messages.Add(message);
    }

    // Real time, so notices posted while paused (e.g. "Game Saved") still come and go.
    void Update()
    {
        if (timer > 0f)
        {
            timer -= Time.unscaledDeltaTime;
            if (timer <= 0f) notificationWindow.SetActive(false);
            return;
        }

        if (messages.Count == 0) return;

        Message message = messages[0];
        messages.RemoveAt(0);
        notificationText.text = message.text;
        notificationIcon.texture = message.icon;
        notificationWindow.SetActive(true);
        timer = showTime;
    }
}
