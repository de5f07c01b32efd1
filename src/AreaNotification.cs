using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// Banner shown when the player discovers an area: a header and the area's name.
/// </summary>
public class AreaNotification : MonoBehaviour
{
    public GameObject areaWindow;
    public TextMeshProUGUI headerText;
    public TextMeshProUGUI areaNameText;
    public float showTime = 3f;

    public static AreaNotification instance;

    void Awake()
    {
        instance = this;
    }

    public void AddNotification(MapMarker mapMarker)
    {
        // A newer area replaces the one still showing.
        StopAllCoroutines();
        StartCoroutine(ShowCoroutine(mapMarker.name));
    }

    IEnumerator ShowCoroutine(string areaName)
    {
        headerText.text = LanguageManager.GetNotification("Area Discovered", 27);
        areaNameText.text = areaName;
        areaWindow.SetActive(true);
        yield return new WaitForSeconds(showTime);
        areaWindow.SetActive(false);
    }
}
