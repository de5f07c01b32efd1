/*
 * Clicking this UI element clears the extra-marker flag on MapZoom.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ExtraMapMarker : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        MapZoom.instance.isExtraMarkerActive = false;
    }
}
