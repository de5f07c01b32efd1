using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// One required material: icon and have/need amount; hovering shows the item's name.
/// </summary>
public class RequiredSlot : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public RawImage icon;
    public TextMeshProUGUI amount;

    [HideInInspector]
    public Item item;

    /// <summary>
    /// Shows item with the amount held against the amount needed: green once enough, else red.
    /// </summary>
    public void Show(Item item, int have, int need)
    {
        this.item = item;
        icon.texture = item.icon;
        amount.text = have + " / " + need;
        amount.color = have >= need ? Color.green : Color.red;
        gameObject.SetActive(true);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        NotificationInteraction.instance.SetInfoSlotText(transform.position, item.GetName());
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        NotificationInteraction.instance.SetInfoSlotText(transform.position, null);
    }
}
