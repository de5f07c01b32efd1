/*
 * Keeps the permanent wires between energy objects in one shared list. Each added pair gets a
 * pooled "Wire" LineRenderer that is drawn once as a curve. A wire is destroyed when one of its
 * endpoints is removed or has been destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConnectionMap : MonoBehaviour
{
    public int lineQuality;
    public List<Connection> connections = new List<Connection>();

    public static ConnectionMap instance;
    private void Awake() {
        instance = this;
    }

    // Start is called before the first frame update
    private void Start()
    {
    }


    /// <summary>
    /// Both endpoints need an EnergyItem, since the curve starts at each one's wire point. The
    /// curve is drawn only here and is not redrawn when an end moves.
    /// </summary>
    public void AddConection(GameObject pointA, GameObject pointB) {
        Connection connection = new Connection();
        GameObject wireOb = ObjectPooler.instance.SpawnPermanent("Wire", Vector3.zero, Quaternion.identity);
        LineRenderer line = wireOb.GetComponent<LineRenderer>();
        connection.line = line;
        connection.pointA = pointA;
        connection.pointB = pointB;
        BezierCurve.DrawBezierCurve(connection, lineQuality);
        connections.Add(connection);
    }

    public void RemoveConnection(GameObject ob) {
        // The loop runs backward so that RemoveAt does not shift entries that have not been
        // checked yet.
        for(int i = connections.Count-1;i >=0;i--) {
            if (ob == connections[i].pointA || ob == connections[i].pointB) {
                Destroy(connections[i].line.gameObject);
                connections.RemoveAt(i);   
            }
        }
    }
    public void RemoveNullConnection() {
        for (int i = connections.Count - 1; i >= 0; i--) {
            // Unity's == null is also true for destroyed objects, so this catches endpoints that
            // were destroyed.
            if (connections[i].pointA == null || connections[i].pointB == null) {
                Destroy(connections[i].line.gameObject);
                connections.RemoveAt(i);
            }
        }
    }
}
