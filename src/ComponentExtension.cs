/*
 * Adds a HasComponent check to GameObject, true when GetComponent finds one.
 */
using UnityEngine;

public static class ComponentExtension {
    public static bool HasComponent<T>(this GameObject ob) where T : Component {
        return ob.GetComponent<T>() != null;
    }
}
