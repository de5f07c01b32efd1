using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Help windows of the old tutorial and the saved ids of those already shown.
/// </summary>
public class HelpNotification : MonoBehaviour
{
    public List<HelpMessage> helpMessages = new List<HelpMessage>();

    [HideInInspector]
    public List<int> displayedMessages = new List<int>();

    public static HelpNotification instance;

    void Awake()
    {
        instance = this;
    }

    public void HideDisplayedMessages()
    {
        foreach (var message in helpMessages)
        {
            if (displayedMessages.Contains(message.id))
            {
                message.window.SetActive(false);
            }
        }
    }

    [System.Serializable]
    public class HelpMessage
    {
        public string name;
        public int id;
        public GameObject window;
    }
}
