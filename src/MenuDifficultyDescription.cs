/*
 * Shows the one description object that matches MenuDifficultyLevel's current level, refreshing
 * once in Start and on every change callback.
 */
using UnityEngine;

public class MenuDifficultyDescription : MonoBehaviour
{
    public GameObject peaceful;
    public GameObject easy;
    public GameObject normal;
    public GameObject hard;

    private void Start()
    {
        MenuDifficultyLevel.instance.onMenuDifficultyLevelChangedCallback += RefreshDescription;
        RefreshDescription();
    }

    void RefreshDescription()
    {
        // All four are hidden first so only one stays active; an unknown level shows the normal
        // description.
        peaceful.SetActive(false);
        easy.SetActive(false);
        normal.SetActive(false);
        hard.SetActive(false);

        switch (MenuDifficultyLevel.instance.currentDifficultyLevel)
        {
            case DifficultyLevel.Peaceful:
                peaceful.SetActive(true);
                break;
            case DifficultyLevel.Easy:
                easy.SetActive(true);
                break;
            case DifficultyLevel.Normal:
                normal.SetActive(true);
                break;
            case DifficultyLevel.Hard:
                hard.SetActive(true);
                break;
            default:
                normal.SetActive(true);
                break;
        }
    }
}
