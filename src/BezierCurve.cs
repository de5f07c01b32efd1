/*
 * Draws a wire as a quadratic Bezier curve sampled into a LineRenderer. It can run between the
 * wire points of two objects, or between two fixed positions for previews. Both paths choose the
 * control point the same way, so a wire drops from the higher end to the lower end's height and
 * then runs across.
 */
using UnityEngine;

public static class BezierCurve
{

    public static void DrawBezierCurve(Connection connection, int lineQuality)
    {
        LineRenderer line = connection.line;
        line.positionCount = lineQuality;
        Vector3 from = WirePosition(connection.pointA);
        Vector3 to = WirePosition(connection.pointB);
        Vector3 between = CalculateBetween(from, to);

        for (int i = 0; i < lineQuality; i++)
        {
            // t runs from 0 to 1 inclusive, so the first and last points land exactly on the ends.
            // Example: 10 points give steps of 1/9.
            Vector3 position = BezierPoint(from, between, to, (float)i / (lineQuality - 1));
            line.SetPosition(i, position);
        }
    }
    public static void DrawBezierCurvePreview(ConnectionStatic connection, int lineQuality)
    {
        LineRenderer line = connection.line;
        line.positionCount = lineQuality;
        Vector3 from =  connection.pointA;
        Vector3 to = connection.pointB;
        Vector3 between = CalculateBetween(from, to);

        for (int i = 0; i < lineQuality; i++)
        {
            Vector3 position = BezierPoint(from, between, to, (float)i / (lineQuality - 1));
            line.SetPosition(i, position);
        }
    }


    /// <summary>
    /// The control point sits under the higher end, at the lower end's height. When both ends are
    /// at the same height it equals b.
    /// </summary>
    private static Vector3 CalculateBetween(Vector3 a, Vector3 b) {
        Vector3 between;
        if (a.y > b.y) {
            between = new Vector3(a.x, b.y, a.z); 
        }
        else {
            between = new Vector3(b.x, a.y, b.z);
        }
        return between;
    }

    /// <summary>
    /// Each axis is computed as nested linear blends, the two-step form of the quadratic Bezier
    /// formula.
    /// </summary>
    private static Vector3 BezierPoint(Vector3 p0, Vector3 p1, Vector3 p2, float t) {
        float x = (1 - t) * ((1 - t) * p0.x + t * p1.x) + t * ((1 - t) * p1.x + t * p2.x);
        float y = (1 - t) * ((1 - t) * p0.y + t * p1.y) + t * ((1 - t) * p1.y + t * p2.y);
        float z = (1 - t) * ((1 - t) * p0.z + t * p1.z) + t * ((1 - t) * p1.z + t * p2.z);
        return new Vector3(x, y, z);
    }


    /// <summary>
    /// The object must carry an EnergyItem, whose local wirePoint is turned into a world position.
    /// </summary>
    private static Vector3 WirePosition(GameObject ob) {
        return ob.transform.TransformPoint(ob.GetComponent<EnergyItem>().wirePoint);
    }


}
