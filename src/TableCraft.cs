/*
 * Hover and click handler for a crafting button. The pointer entering swaps the text and border to
 * the selected colors, and leaving restores the normal ones. A click asks TableMenu.instance to
 * craft.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class TableCraft : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
  [Header("References")]
  public Image border;

  [Header("Effect")]
  public Color normal = Color.white;
  public Color selected = Color.white;
  [Space(10)]
  public Color borderNormal = Color.white;
  public Color borderSelected = Color.white;
  public TextMeshProUGUI text;

  public void OnPointerEnter(PointerEventData eventData)
  {
    text.color = selected;
    border.color = borderSelected;
  }

  public void OnPointerExit(PointerEventData eventData)
  {
    text.color = normal;
    border.color = borderNormal;
  }

  public void OnPointerClick(PointerEventData eventData)
  {
    // Craft takes no arguments, so it works from TableMenu's own state, such as the currentType
    // set by TableInteraction.
    TableMenu.instance.Craft();
  }
}
