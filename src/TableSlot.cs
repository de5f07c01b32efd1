/*
 * One recipe entry in the crafting list. Hovering tints its name and border and shows its arrow,
 * leaving undoes this, and a click shows item in TableMenu's selected panel. TableMenu's
 * GenerateMenu fills icon, itemName, item and index.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// Description: Szablon dla wyboru itemu do zmajstrowania
public class TableSlot : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler {
	[Header("References")]
	public RawImage icon;
	public TextMeshProUGUI itemName;

	[Space(10)]
	public Image border;
	public GameObject arrow;

    [Header("Effect")]
    public Color normal = Color.white;
	public Color selected = Color.white;

	[Space(10)]
	public Color borderNormal = Color.white;
	public Color borderSelected = Color.white;

	[Space(10)]
	public TableItem item;
	public int index;

    public void OnPointerEnter(PointerEventData eventData) {
        itemName.color = selected;
        border.color = borderSelected;
        arrow.SetActive(true);
    }

    public void OnPointerExit(PointerEventData eventData) {
        itemName.color = normal;
        border.color = borderNormal;
        arrow.SetActive(false);
    }

    public void OnPointerClick(PointerEventData eventData) {
        // Relies on TableMenu.instance, which that menu sets in Awake.
        TableMenu.instance.GenerateSelectedPanel(item);
    }
}
