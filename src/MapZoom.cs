/*
 * Zooms and places the world map. Scrolling scales this object between zoomMin and zoomMax while
 * the map point at the parent's origin stays in place, and every marker is scaled by the inverse
 * so it keeps its on-screen size. Enabling the map resets zoom to 1 and centers the player marker.
 * A right click drops an extra marker, and the marker's setters mirror it onto MiniMapTarget as a
 * world position.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Linq;

public class MapZoom : MonoBehaviour, IScrollHandler, IPointerClickHandler
{
    [Space(10)]
    public GameObject playerMarker;
    public GameObject targetMarker;
    public GameObject extraMarker;
    /// <summary>
    /// Filled once in Awake with the markers found then, so markers created later are not
    /// counter-scaled by RescaleMarkers.
    /// </summary>
    private List<MapMarker> markers;

    private bool _isExtraMarkerActive;
    public bool isExtraMarkerActive
    {
        set
        {
            _isExtraMarkerActive = value;
            extraMarker.SetActive(_isExtraMarkerActive);
            MiniMapTarget.instance.extraPointer.SetActive(_isExtraMarkerActive);

        }
        get
        {
            return _isExtraMarkerActive;
        }
    }
    private Vector2 _currentExtraMarkerPosition;
    /// <summary>
    /// The marker is moved before its transform is converted, so MiniMapTarget gets the world
    /// position of the new spot.
    /// </summary>
    public Vector2 currentExtraMarkerPosition
    {
        set
        {
            _currentExtraMarkerPosition = value;
            extraMarker.transform.localPosition = _currentExtraMarkerPosition;
            MiniMapTarget.instance.extraTarget = Map.instance.CalculateWorldPosition(extraMarker.transform);
        }
        get
        {
            return _currentExtraMarkerPosition;
        }
    }
    public float zoomMin = 1;
    public float zoomMax = 10f;
    public float zoomValue = 0.1f;

    public static MapZoom instance;
    private MapZoom() {
        instance = this;
    }

    void Awake()
    {
        markers = FindObjectsOfType<MapMarker>().ToList();
    }

    /// <summary>
    /// Scale returns to 1 first: the negated player-marker position puts that marker at the
    /// parent's origin only at scale 1, and RescaleMarkers reads the new scale.
    /// </summary>
    private void OnEnable()
    {
        transform.localScale = Vector3.one;
        MoveToCenter();
        RescaleMarkers();
    }

    void Start()
    {
        
    }

    /// <summary>
    /// Only the scale is reset; position and marker sizes stay as they were.
    /// </summary>
    public void RefreshZoom()
    {
        transform.localScale = Vector3.one;

    }

    /// <summary>
    /// Leaving the map sets the cursor back to Normal.
    /// </summary>
    private void OnDisable()
    {
        CursorInteraction.instance.currentCursor = CursorType.Normal;
    }

    public void OnScroll(PointerEventData eventData)
    {
        // A scroll step of 1 with zoomValue 0.1 changes every axis by 0.1, e.g. scale 1 to 1.1,
        // before clamping.
        Vector3 delta = Vector3.one * (eventData.scrollDelta.y * zoomValue);
        Vector3 destinationScale = transform.localScale + delta;
        destinationScale = ClampScale(destinationScale);
        // CenterMap must run before the new scale is assigned, because it divides by the current
        // scale.
        Vector2 position = CenterMap(destinationScale.x);
        transform.localScale = destinationScale;
        transform.localPosition = position;
        RescaleMarkers();

    }
    void MoveToCenter()
    {
        float x = playerMarker.transform.localPosition.x * -1;
        float y = playerMarker.transform.localPosition.y * -1;
        transform.localPosition = new Vector2(x, y);
    }
    Vector3 ClampScale(Vector3 targetScale)
    {
        targetScale = Vector3.Max(Vector3.one * zoomMin, targetScale);
        targetScale = Vector3.Min(Vector3.one * zoomMax, targetScale);

        return targetScale;
    }
    /// <summary>
    /// Returns position * targetScale / current scale: position (100, 50) at scale 2 zoomed to 3
    /// gives (150, 75), which keeps the map point under the parent's origin fixed.
    /// </summary>
    Vector2 CenterMap(float targetScale)
    {
        float sc = transform.localScale.x;
        float x = transform.localPosition.x;
        float y = transform.localPosition.y;

        x /= sc;
        y /= sc;

        float tx = x * targetScale;
        float ty = y * targetScale;

        float dx = tx - x;
        float dy = ty - y;

        x = x + dx;
        y = y + dy;
        return new Vector2(x, y);
    }

    /// <summary>
    /// Each marker gets 1 divided by the map's x scale, e.g. 0.5 at zoom 2, so the product stays 1
    /// and markers keep a constant size.
    /// </summary>
    void RescaleMarkers()
    {
        Vector3 rescaleVector = Vector3.one * (1 / transform.localScale.x);

        foreach (var marker in markers)
        {
            marker.transform.localScale = rescaleVector;
        }

        playerMarker.transform.localScale = rescaleVector;
        targetMarker.transform.localScale = rescaleVector;
        extraMarker.transform.localScale = rescaleVector;
    }
    /// <summary>
    /// Only the right button acts; the click's screen point becomes a local point of this
    /// RectTransform and the marker's new position, and then the marker and its minimap pointer are
    /// shown.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if(eventData.button == PointerEventData.InputButton.Right)
        {
            Vector2 localPos;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(GetComponent<RectTransform>(), eventData.position, eventData.pressEventCamera, out localPos);

            currentExtraMarkerPosition = localPos;
            isExtraMarkerActive = true;
        }
    }
}
