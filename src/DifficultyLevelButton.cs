/*
 * Each time the object is enabled, locks or unlocks the difficulty dropdown from the static
 * GameplayManager.isLocked flag and swaps the arrow and padlock icons to match. A change to the
 * flag while the object stays enabled isn't shown until it is re-enabled.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class DifficultyLevelButton : MonoBehaviour
{
    public TMP_Dropdown DifficultyLevelDropdown;

    [Space(10)]
    public GameObject arrowIcon;
    public GameObject lockpadIcon;

    private void OnEnable()
    {
        RefreshButton();
    }

    void RefreshButton()
    {
        if (GameplayManager.isLocked)
        {
            arrowIcon.SetActive(false);
            lockpadIcon.SetActive(true);
            DifficultyLevelDropdown.interactable = false;
        }
        else
        {
            arrowIcon.SetActive(true);
            lockpadIcon.SetActive(false);
            DifficultyLevelDropdown.interactable = true;
        }
    }
}
