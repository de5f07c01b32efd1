/*
 * Destroys every child under a parent transform; destruction is deferred until frame end.
 */
using UnityEngine;

public static class AllObjects
{
    public static void DestroyInsideParent(Transform parent) {
        foreach(Transform child in parent) {
            Object.Destroy(child.gameObject);
        }
    }
}
