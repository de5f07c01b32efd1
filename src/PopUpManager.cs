/*
 * Each pop-up is a prefab copy under popUpParent whose text sits at the screen projection of a
 * world anchor. Update ages every pop-up, lifts its anchor by riseSpeed per second of age and
 * re-projects it. Once its age reaches lifeTime, the pop-up is destroyed and dropped from the
 * list.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Damage pop-ups: a text that rises from a world position and disappears after lifeTime.
/// </summary>
public class PopUpManager : MonoBehaviour
{
    public GameObject popUpPrefab;
    public Transform popUpParent;
    public float lifeTime = 1f;
    public float riseSpeed = 1f;

    /// <summary>
    /// Keeping the world anchor rather than a screen point holds the text over its spot while the
    /// camera moves.
    /// </summary>
    class PopUp
    {
        public Transform transform;
        public Vector3 position;
        public float time;
    }

    private List<PopUp> popUps = new List<PopUp>();

    public static PopUpManager instance;

    void Awake()
    {
        instance = this;
    }

    public void AddNotification(Vector3 pos, int value)
    {
        AddNotification(pos, value.ToString());
    }

    public void AddNotification(Vector3 pos, string text)
    {
        GameObject popUp = Instantiate(popUpPrefab, popUpParent);
        popUp.GetComponentInChildren<TextMeshProUGUI>().text = text;
        popUp.transform.position = Camera.main.WorldToScreenPoint(pos);
        popUps.Add(new PopUp { transform = popUp.transform, position = pos });
    }

    void Update()
    {
        // Walking backward lets RemoveAt drop an entry without skipping the next one.
        for (int i = popUps.Count - 1; i >= 0; i--)
        {
            PopUp popUp = popUps[i];
            // Scaled deltaTime freezes pop-ups in place while timeScale is 0.
            popUp.time += Time.deltaTime;
            if (popUp.time >= lifeTime)
            {
                Destroy(popUp.transform.gameObject);
                popUps.RemoveAt(i);
                continue;
            }
            // With riseSpeed 1 and an age of 0.5 s, the text sits over the anchor point 0.5 units
            // up.
            popUp.transform.position = Camera.main.WorldToScreenPoint(popUp.position + Vector3.up * riseSpeed * popUp.time);
        }
    }
}
