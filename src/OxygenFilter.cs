using UnityEngine;

/// <summary>
/// Filter repair window: one RequiredSlot per required item with the amount given so far.
/// </summary>
public class OxygenFilter : MonoBehaviour
{
    public GameObject filterWindow;
    public Transform requiredParent;

    public static OxygenFilter instance;

    void Awake()
    {
        instance = this;
    }

    public void ShowMenu(FilterInteraction filter)
    {
        RefreshMenu(filter);
        filterWindow.SetActive(true);
    }

    public void HideMenu()
    {
        filterWindow.SetActive(false);
    }

    /// <summary>
    /// Slots are reused from the scene; children past the required list are hidden.
    /// </summary>
    public void RefreshMenu(FilterInteraction filter)
    {
        for (int i = 0; i < requiredParent.childCount; i++)
        {
            GameObject child = requiredParent.GetChild(i).gameObject;
            if (i >= filter.requiredItems.Count)
            {
                child.SetActive(false);
                continue;
            }

            FilterRequired required = filter.requiredItems[i];
            child.GetComponent<RequiredSlot>().Show(required.item, required.currentAmount, required.requiredAmount);
        }
    }
}
