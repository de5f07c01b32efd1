/*
 * Acts as one category button of the crafting slider. Hovering tints its image. Clicking opens,
 * switches or closes the slider through the shared crafting animator's Show flag, and keeps
 * CraftingMenu.currentCategory and the generated slots in step with it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CraftingCategorySelect : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    [Header("Target Graphic")]
    public Image graphic;
    public GameObject arrow;

    [Header("Settings")]
    public CraftingCategory category;

    [Header("Effect Colors")]
    public Color normalColor = Color.white;
    public Color selectedColor = Color.white;

    private CraftingMenu craftingMenu;
    private Animator animator;

    void Start()
    {
        craftingMenu = CraftingMenu.instance;
        animator = craftingMenu.craftingAnimator;
    }

    void OnEnable()
    {
        // Re-enabling resets the tint to normal and hides the arrow.
        graphic.color = normalColor;
        arrow.SetActive(false);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        graphic.color = selectedColor;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        graphic.color = normalColor;
    }

    /// <summary>
    /// If the slider is closed, it opens on this category and fills the slots. If it is open on
    /// this category, it closes and the category becomes None. If it is open on another category,
    /// it switches and rebuilds the slots without changing Show.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        bool equalCategory = category == craftingMenu.currentCategory;
        bool isOpen = animator.GetBool("Show");

        if (!isOpen)
        {
            ShowSlider();
            craftingMenu.GenerateSlots(category);
            return;
        }

        if (equalCategory)
        {
            HideSlider();
            return;
        }

        craftingMenu.currentCategory = category;
        craftingMenu.GenerateSlots(category);
    }

    private void ShowSlider()
    {
        animator.SetBool("Show", true);
        craftingMenu.currentCategory = category;
    }

    private void HideSlider()
    {
        animator.SetBool("Show", false);
        craftingMenu.currentCategory = CraftingCategory.None;
    }
}
