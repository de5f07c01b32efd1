using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// Camp raid HUD: the countdown to the next raid and the raid warning.
/// </summary>
public class BaseNotification : MonoBehaviour
{
    public GameObject timeWindow;
    public TextMeshProUGUI timeText;

    [Space(10)]
    public GameObject raidWindow;
    public TextMeshProUGUI raidText;
    public float showTime = 4f;

    public static BaseNotification instance;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Shows the seconds left as minutes and seconds, e.g. 125 as "2:05".
    /// </summary>
    public void ShowTime(BuildingBase buildingBase, int secondsLeft)
    {
        timeText.text = (secondsLeft / 60) + ":" + (secondsLeft % 60).ToString("00");
        timeWindow.SetActive(true);
    }

    public void HideTime()
    {
        timeWindow.SetActive(false);
    }

    public void ShowNotification()
    {
        StopAllCoroutines();
        StartCoroutine(RaidCoroutine());
    }

    IEnumerator RaidCoroutine()
    {
        raidText.text = LanguageManager.GetNotification("Raid incoming!", 10);
        raidWindow.SetActive(true);
        yield return new WaitForSeconds(showTime);
        raidWindow.SetActive(false);
    }
}
