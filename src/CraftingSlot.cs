using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// One piece in the crafting slider: hovering fills the info window, clicking starts placing it.
/// </summary>
public class CraftingSlot : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public RawImage icon;

    [HideInInspector]
    public CraftingItem craftingItem;

    public void OnPointerEnter(PointerEventData eventData)
    {
        CraftingMenu menu = CraftingMenu.instance;
        menu.name.text = craftingItem.GetName();
        menu.description.text = craftingItem.GetDescription();

        // Required slots are reused from the scene like the table menu's; extra children are hidden.
        for (int i = 0; i < menu.requiredSlotsParent.childCount; i++)
        {
            GameObject child = menu.requiredSlotsParent.GetChild(i).gameObject;
            if (i >= craftingItem.requiredItems.Length)
            {
                child.SetActive(false);
                continue;
            }

            RequiredItems required = craftingItem.requiredItems[i];
            child.GetComponent<RequiredSlot>().Show(required.item, CheckInventory.CheckItemAmount(required.item), required.amount);
        }

        menu.info.SetActive(true);
        menu.infoLocked.SetActive(!CheckInventory.CheckIsAvailable(craftingItem));
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        CraftingMenu.instance.info.SetActive(false);
        CraftingMenu.instance.infoLocked.SetActive(false);
    }

    /// <summary>
    /// A piece already being placed is put away first, so only one preview shows.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (CraftingMode.instance.buildingMode) CraftingMode.instance.buildingMode = false;
        BuildingMode.instance.StartBuilding(craftingItem);
    }
}
