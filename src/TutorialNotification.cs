using System.Collections;
using UnityEngine;

/// <summary>
/// Old tutorial path: shows a help window by name for showTime seconds, once per save.
/// </summary>
public class TutorialNotification : MonoBehaviour
{
    public float showTime = 6f;

    public static TutorialNotification instance;

    void Awake()
    {
        instance = this;
    }

    public void ShowMessage(string name)
    {
        HelpNotification help = HelpNotification.instance;
        foreach (var message in help.helpMessages)
        {
            if (message.name != name || help.displayedMessages.Contains(message.id)) continue;

            help.displayedMessages.Add(message.id);
            StartCoroutine(ShowCoroutine(message.window));
        }
    }

    IEnumerator ShowCoroutine(GameObject window)
    {
        window.SetActive(true);
        yield return new WaitForSeconds(showTime);
        window.SetActive(false);
    }
}
