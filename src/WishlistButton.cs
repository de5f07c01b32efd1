/*
 * Opens url on click, doing nothing while it is empty, and tints the Image on this object between
 * the normal and selected colors as the pointer enters and leaves.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class WishlistButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler {

    public string url;

    [Space(10)]
    public Color normalColor = Color.white;
    public Color selectedColor = Color.white;

    Image image;

    // Start is called before the first frame update
    private void Start() {
        // Start sets the normal tint, so whatever color the Image had in the inspector is
        // replaced.
        image = GetComponent<Image>();
        image.color = normalColor;
    }

    // When Click button redirect to website
    public void OnPointerClick(PointerEventData eventData) {
        if (string.IsNullOrEmpty(url)) return;
        Application.OpenURL(url);
    }

    // Highlighting frame
    public void OnPointerEnter(PointerEventData eventData) {
        image.color = selectedColor;
    }

    public void OnPointerExit(PointerEventData eventData) {
        image.color = normalColor;
    }
}
