/*
 * Converts a world position, raised 1.2 units, to coordinates centred on the Canvas found by tag.
 */
using UnityEngine;

public static class ConvertPosition
{
    public static Vector2 WorldToGUI(Vector3 worldPos) {
        worldPos.y += 1.2f;
        RectTransform parent = GameObject.FindGameObjectWithTag("Canvas").GetComponent<RectTransform>();
        // Viewport (0.5, 0.5) maps to (0, 0); on a 1920-wide canvas, viewport x = 1 gives 960.
        Vector2 result = Camera.main.WorldToViewportPoint(worldPos);
        return new Vector2(
            result.x * parent.sizeDelta.x - parent.sizeDelta.x * 0.5f,
            result.y * parent.sizeDelta.y - parent.sizeDelta.y * 0.5f
        );
    }
}
