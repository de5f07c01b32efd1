/*
 * Tints an optional text and image with a highlight color while the pointer is over this UI
 * element, and plays optional hover and click clips. Enabling, leaving or clicking returns both to
 * the normal color.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using UnityEngine.UI;

// Description: Domyślna klasa przycisków
// Klasa zmienia kolor elementów
public class ButtonUniversal : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler {
    [Header("Select Effect")]
    public Color normalColor = Color.white;
    public Color selectedColor = Color.white;

    [Header("Objects")]
    public Image image;
    public TextMeshProUGUI text;

    [Header("Sound Effect")]
    public AudioClip selectSound;
    public AudioClip clickSound;

    string optionText = null;

    public AudioSource audioSource;

    // Start is called before the first frame update
    private void Start() {
    }

    /// <summary>
    /// Resetting here means a button that was hidden while highlighted comes back in its normal
    /// color.
    /// </summary>
    private void OnEnable() {
        if (text != null) {
            text.color = normalColor;
        }

        if(image != null) {
            image.color = normalColor;
        }
    }

    // HIGHLIGHTIGN BUTTON
    public void OnPointerEnter(PointerEventData eventData) {
        if (text != null) {
            text.color = selectedColor;
        }

        if (image != null) {
            image.color = selectedColor;
        }

        // A sound plays only when its clip is set, but audioSource must then be assigned.
        if(selectSound != null) {
            audioSource.PlayOneShot(selectSound);
        }
    }

    public void OnPointerExit(PointerEventData eventData) {
        if (text != null) {
            text.color = normalColor;
        }

        if (image != null) {
            image.color = normalColor;
        }
    }

    /// <summary>
    /// A click restores the normal color even while the pointer is still over the button.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData) {
        if (text != null) {
            text.color = normalColor;
        }

        if (image != null) {
            image.color = normalColor;
        }

        if (clickSound != null) {
            audioSource.PlayOneShot(clickSound);
        }
    }
}
