/*
 * One difficulty choice in the menu. Hovering highlights the border, shows the hint and plays
 * selectSound. Clicking plays lockedSound and stops if isLocked, or otherwise plays clickSound and
 * sets this level on MenuDifficultyLevel. The icon colour marks whether this button's level is the
 * current one and is refreshed through MenuDifficultyLevel's change callback, subscribed in Start.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MenuDifficultyButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    [Header("Difficulty Settings")]
    public DifficultyLevel difficultyLevel;
    /// <summary>
    /// Per-button lock, separate from GameplayManager.isLocked.
    /// </summary>
    public bool isLocked;

    [Header("Graphic Settings")]
    public Image border;
    public Color normalColor = Color.white;
    public Color selectedColor = Color.white;

    [Space(10)]
    public Image icon;
    public Color normalColorIcon = Color.white;
    public Color selectedColorIcon = Color.white;

    [Header("Hint Settings")]
    public GameObject hint;
    public TextMeshProUGUI hintText;

    [Header("Sound Settings")]
    public AudioClip selectSound;
    public AudioClip clickSound;
    public AudioClip lockedSound;
    public AudioSource audioSource;

    private void Start()
    {
        MenuDifficultyLevel.instance.onMenuDifficultyLevelChangedCallback += Refresh;
        Refresh();
    }

    private void OnEnable()
    {
        // Each enable starts with the normal border; the hint is not reset here.
        border.color = normalColor;
    }

    void Refresh()
    {
        if(MenuDifficultyLevel.instance.currentDifficultyLevel == difficultyLevel)
        {
            icon.color = selectedColorIcon;
        }
        else
        {
            icon.color = normalColorIcon;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (isLocked)
        {
            audioSource.PlayOneShot(lockedSound, 0.4f);
            return;
        }

        audioSource.PlayOneShot(clickSound);
        MenuDifficultyLevel.instance.SetDifficultyLevel(difficultyLevel);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        border.color = selectedColor;
        hint.SetActive(true);
        audioSource.PlayOneShot(selectSound);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        border.color = normalColor;
        hint.SetActive(false);
    }
}
