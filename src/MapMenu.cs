/*
 * Holds the header text of the map screen. Assigning mapText writes it to topMapText, and
 * assigning null shows the "World Map" text from LanguageManager.GetNotification instead.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class MapMenu : MonoBehaviour
{
    public AudioClip teleportSound;
    public static MapMenu instance;
    private string _mapText;
    public string mapText
    {
        set
        {
            if (value == null)
            {
                _mapText = LanguageManager.GetNotification("World Map", 28);
            }
            else
            {
                _mapText = value;
            }
            topMapText.text = _mapText;
        }
        get { return _mapText; }
    }

    public TextMeshProUGUI topMapText;
    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        
    }

}
