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

    public void OnPointerEnter(PointerEventData eventData)
    {
        NotificationInteraction.instance.SetInfoSlotText(transform.position, item.GetName());
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        NotificationInteraction.instance.SetInfoSlotText(transform.position, null);
    }
}
