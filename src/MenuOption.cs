/*
 * A menu entry that tints its text and image to selectedColor on hover and back to normalColor on
 * exit, click or re-enable. It plays optional hover and click sounds through MenuManager's
 * AudioSource.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using UnityEngine.EventSystems;

public class MenuOption : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler {

    [Header("Objects")]
    public Image image;
    public TextMeshProUGUI text;

    [Header("Select Effect")]
    public Color normalColor = Color.white;
    public Color selectedColor = Color.white;

    [Header("Sound Effect")]
    public AudioClip selectSound;
    public AudioClip clickSound;

    string optionText;

    AudioSource audioSource;

    void Start() 
    {
        // The source is looked up in Start, after MenuManager.Awake has set instance.
        audioSource = MenuManager.instance.GetComponent<AudioSource>();
    }

    void OnEnable()
    {
        // Colours are reset on enable so an entry hidden while hovered does not come back
        // highlighted.
        if (text != null)
        {
            text.color = normalColor;
        }

        if (image != null)
        {
            image.color = normalColor;
        }
    }

    #region PointerMethods

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (text != null)
        {
            text.color = selectedColor;
        }

        if (image != null)
        {
            image.color = selectedColor;
        }

        if (selectSound != null)
        {
            audioSource.PlayOneShot(selectSound);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (text != null)
        {
            text.color = normalColor;
        }

        if (image != null)
        {
            image.color = normalColor;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // A click clears the highlight just as exit does, and plays clickSound instead of
        // selectSound.
        if (text != null)
        {
            text.color = normalColor;
        }

        if (image != null)
        {
            image.color = normalColor;
        }

        if (clickSound != null)
        {
            audioSource.PlayOneShot(clickSound);
        }
    }

    #endregion
}
