/*
 * Shows temporary wires while an item is being placed. When the prefab has an EnergyItem, it finds
 * compatible energy objects near the pointer and draws a curve from the preview's rotated wire
 * point to each one. Every DrawConnections call first clears the earlier items and lines, so only
 * wires for the current position show. EndPreview clears both when placement stops. Preview lines
 * come from the "WirePreview" pool and are deactivated rather than destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConnectionPreview : MonoBehaviour
{
    public Transform pointer;
    public int lineQuality = 10;
    public List<ConnectionStatic> connections = new List<ConnectionStatic>();
    public List<GameObject> items = new List<GameObject>();
    private EnergyItem currentItem;
    private GameObject currentPreview;

    public static ConnectionPreview instance;
    private void Awake() {
        instance = this;
    }

    // Start is called before the first frame update
    private void Start()
    {
    }


    public void EndPreview() {
        items.Clear();
        ClearConnections();
    }

    public void DrawConnections(CraftingItem item, GameObject preview) {
        // For a prefab without an EnergyItem this returns early, leaving any existing preview
        // lines as they are.
        if (!item.prefab.HasComponent<EnergyItem>()) return;

        items.Clear();
        ClearConnections();

        currentPreview = preview;
        // The connection type and wire offset are read from the prefab, not from the preview
        // object.
        currentItem = item.prefab.GetComponent<EnergyItem>();
        CheckItemsAround(currentItem.connectionType);
        DrawLines();
    }

    private void CheckItemsAround(ConnectionType connectionType) {
        // Only colliders on layer 12 within 5 units of the pointer are considered.
        LayerMask layerMask = 1 << 12;
        foreach (Collider col in Physics.OverlapSphere(pointer.transform.position, 5f, layerMask)) {
            if (col.gameObject.HasComponent<EnergyItem>()) {
                EnergyItem item = col.GetComponent<EnergyItem>();
                // A store connects only to producers and users, and those connect only to
                // stores, so the preview never pairs like with like.
                if (connectionType == ConnectionType.EnergyStore) {
                    if (item.connectionType == ConnectionType.EnergyProducer || item.connectionType == ConnectionType.EnergyUser) {
                        items.Add(col.gameObject);
                    }
                } else if (connectionType == ConnectionType.EnergyProducer || connectionType == ConnectionType.EnergyUser) {
                    if (item.connectionType == ConnectionType.EnergyStore) {
                        items.Add(col.gameObject);
                    }
                }
            }
        }
    }

    private void DrawLines() {
        foreach (GameObject ob in items) {
            EnergyItem item = ob.GetComponent<EnergyItem>();
            Vector3 pointA = CalculatePointA();
            Vector3 pointB = ob.transform.TransformPoint(item.wirePoint);
            AddConection(pointA, pointB);
        }
    }

    private Vector3 CalculatePointA() {
        // The pointer terms cancel, leaving the local wirePoint. That point is rotated by the
        // preview's rotation and placed at the pointer. Example: wirePoint (0,1,0), no rotation
        // and the pointer at (2,0,3) give (2,1,3).
        Vector3 relativePos = pointer.transform.position + currentItem.wirePoint - pointer.transform.position;
        relativePos = currentPreview.transform.rotation * relativePos;
        relativePos = pointer.transform.position + relativePos;
        return relativePos;
    }

    private void AddConection(Vector3 pointA, Vector3 pointB) {
        ConnectionStatic connection = new ConnectionStatic();
        // Uses Spawn, while the permanent wires use SpawnPermanent.
        GameObject wireOb = ObjectPooler.instance.Spawn("WirePreview", Vector3.zero, Quaternion.identity);
        LineRenderer line = wireOb.GetComponent<LineRenderer>();
        connection.line = line;
        connection.pointA = pointA;
        connection.pointB = pointB;
        BezierCurve.DrawBezierCurvePreview(connection, lineQuality);
        connections.Add(connection);
    }

    void ClearConnections() {
        foreach (ConnectionStatic item in connections) {
            // Each line is hidden, then the list is emptied so the next draw starts from nothing.
            item.line.gameObject.SetActive(false);
        }
        connections.Clear();
    }
}
