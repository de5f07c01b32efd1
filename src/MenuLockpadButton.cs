/*
 * Lockpad button on the difficulty menu: hovering shows a glow and plays the select sound, leaving
 * hides the glow, and clicking sets the menu's lock state.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MenuLockpadButton : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler {
    [Header("Lockpad settings")]
    public bool locked;
    [Header("GUI Settings")]
    public GameObject glowIcon;
    [Header("Audio Settings")]
    public AudioClip selectSound;
    public AudioClip clickSound;
    public AudioSource audioSource;

    void Start() {
        
    }

    public void OnPointerClick(PointerEventData eventData) {
        // locked is never changed here, so each click on a given button writes the same lock
        // state.
        MenuDifficultyLevel.instance.difficultyLocked = !locked;

        audioSource.PlayOneShot(clickSound);
    }

    public void OnPointerEnter(PointerEventData eventData) {
        glowIcon.SetActive(true);

        audioSource.PlayOneShot(selectSound);
    }

    public void OnPointerExit(PointerEventData eventData) {
        glowIcon.SetActive(false);
    }
}
