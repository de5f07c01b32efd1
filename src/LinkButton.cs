using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

// Description: Link URL do strony
public class LinkButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler {
    [Header("URL to go")]
    public string url;

    [Header("Text Settings")]
    public TextMeshProUGUI text;
    public Color normalColor = Color.white;
    public Color selectedColor = Color.white;

    [Header("Sound Settings")]
    public AudioSource audioSource;
    public AudioClip sound;

    // Start is called before the first frame update
    private void Start() {
        text.color = normalColor;
    }

    // When Click button redirect to website
    public void OnPointerClick(PointerEventData eventData) {
        // Empty URL leaves the click ignored.
        if (string.IsNullOrEmpty(url)) return;
        Application.OpenURL(url);
    }

    // HIGHLIGHTING FRAME - MOVEMENT
    public void OnPointerEnter(PointerEventData eventData) {
        text.color = selectedColor;

        // A null audioSource skips the hover sound.
        if(audioSource != null) {
            audioSource.PlayOneShot(sound);
        }
    }

    public void OnPointerExit(PointerEventData eventData) {
        text.color = normalColor;
    }
}
