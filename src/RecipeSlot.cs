/*
 * Clickable label in the recipe book. It highlights on hover and, on click, tells RecipeMenu to
 * show the submenu for its category. Sounds play through the player's AudioSource, and a missing
 * clip is simply skipped.
 */
using UnityEngine;
using TMPro;
using UnityEngine.EventSystems;

public class RecipeSlot : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    [Header("References")]
    public TextMeshProUGUI recipeSlotText;
    public RecipeCategory category;
    [Header("Colors")]
    public Color normalColor = Color.white;
    public Color selectedColor = Color.white;

    [Header("Sound Effect")]
    public AudioClip selectSound;
    public AudioClip clickSound;

    private AudioSource audioSource;

    private void Start()
    {
        audioSource = PlayerController.instance.GetComponent<AudioSource>();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        recipeSlotText.color = selectedColor;
        if (selectSound != null)
            audioSource.PlayOneShot(selectSound);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
       // Leaving resets the colour even after a click, so the chosen category keeps no highlight
       // once the pointer moves away.
       recipeSlotText.color = normalColor;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        recipeSlotText.color = selectedColor;
        if (clickSound != null)
            audioSource.PlayOneShot(clickSound);

        RecipeMenu.instance.ShowMenu(category);
    }
}
