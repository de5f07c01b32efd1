/*
 * Approximate equality helpers for Vector3 positions, using Mathf.Approximately on each axis.
 */
using UnityEngine;

public static class Compare {
    public static bool Vector(Vector3 a, Vector3 b) {
        bool x = Mathf.Approximately(a.x, b.x);
        bool y = Mathf.Approximately(a.y, b.y);
        bool z = Mathf.Approximately(a.z, b.z);

        if(x && y && z) {
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// Returns false as soon as any object matches b on x and z, ignoring y; returns true when none
    /// do or the array is empty.
    /// </summary>
    public static bool Vectors(GameObject[] items, Vector3 b) {
        foreach(GameObject a in items) {
            Vector3 c = a.transform.position;

            bool x = Mathf.Approximately(c.x, b.x);
            bool z = Mathf.Approximately(c.z, b.z);

            if(x && z) {
                return false;
            }
        }

        return true; 
    } 
}
