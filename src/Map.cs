/*
 * Converts between world positions and map-pixel positions, using a fixed scale around a
 * world-centre transform. It places the player marker and the current subquest's target marker on
 * the map. The world x/z plane maps to map x/y. Indoors, the player marker uses the last outdoor
 * position. It also keeps the list of discovered markers that MapMarker adds to when activated.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Map : MonoBehaviour
{
    [Header("References")]
    public Texture2D undiscoveredSign;

    [Header("All areas")]
    public List<MapMarker> allMarkers = new List<MapMarker>();

    [Header("Discovered areas")]
    public List<MapMarker> discoveredMarkers = new List<MapMarker>();

    [Header("MapScale")]
    public Transform map1;
    public Transform map2;
    public Transform world1;
    public Transform world2;
    public Transform worldCenter;

    [Space(10)]
    public GameObject playerMarker;
    public GameObject targetMarker;
    public float mapScale;

    [Space(10)]
    public Transform markersParent;

    [Space(10)]
    public GameObject miniMap;

    public static Map instance;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Replaces any inspector list with every active MapMarker in the scene.
        allMarkers = FindObjectsOfType<MapMarker>().ToList();
        // Overrides any inspector value, so the scale is always 1.95 pixels per world unit after
        // Start.
        mapScale = 1.95f;
    }

    public void Refresh()
    {
        RefreshPlayerMarker();
        RefreshTargetMarker();
    }

    void RefreshAreas()
    {
        foreach (MapMarker area in allMarkers)
        {
        }
    }

    void RefreshPlayerMarker()
    {
        DayNightCycle DayNight = DayNightCycle.instance;
        // Indoor positions do not belong on the outdoor map, so the stored outside position is
        // used instead.
        Vector3 position = DayNight.inside ? DayNight.lastOutsidePos : PlayerController.instance.transform.position;
        playerMarker.transform.localPosition = ConvertToPixels(position);
    }

    void RefreshTargetMarker()
    {
        // Hidden first so that it stays hidden when there is no subquest or the subquest has no
        // target.
        targetMarker.SetActive(false);

        Subquest currentSubquest = QuestCheck.GetCurrentSubquest();
        if (currentSubquest == null) return;
        if (currentSubquest.targetMarker == null) return;

        targetMarker.transform.localPosition = ConvertToPixels(currentSubquest.targetMarker.worldPosition);

        targetMarker.SetActive(true);
    }

    /// <summary>
    /// World x and z offsets from worldCenter are scaled into pixels. For example, x 110 with the
    /// centre at 100 gives (110 - 100) * 1.95 = 19.5.
    /// </summary>
    Vector2 ConvertToPixels(Vector3 position)
    {
        float xDifference = position.x - worldCenter.position.x;
        float yDifference = position.z - worldCenter.position.z;

        float pixelX = xDifference * mapScale;
        float pixelY = yDifference * mapScale;

        return new Vector2(pixelX, pixelY);
    }

    /// <summary>
    /// Inverse of ConvertToPixels for a sign's local position; the returned height is always 0.
    /// </summary>
    public Vector3 CalculateWorldPosition(Transform sign)
    {
        Vector3 pixelPos = sign.localPosition;

        float xDifference = pixelPos.x * (1f/mapScale);
        float yDifference = pixelPos.y * (1f / mapScale);

        float xPos = xDifference + worldCenter.position.x;
        float zPos = yDifference + worldCenter.position.z;

        return new Vector3(xPos, 0, zPos);
    }

    float CalculateMapScale()
    {
        Vector2 world1Pos = new Vector2(world1.position.x, world1.position.z);
        Vector2 world2Pos = new Vector2(world2.position.x, world2.position.z);

        float worldDistance = Vector2.Distance(world1Pos, world2Pos);
        float mapDistance = Vector2.Distance(map1.localPosition, map2.localPosition);

        return worldDistance / mapDistance;
    }

    /// <summary>
    /// Ignores markers already discovered, so activating a marker again adds no duplicate.
    /// </summary>
    public void AddArea(MapMarker area)
    {
        if (!discoveredMarkers.Contains(area)) discoveredMarkers.Add(area);
    }
}
