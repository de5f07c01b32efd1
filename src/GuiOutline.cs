/*
 * Draws outlined IMGUI text. The text is drawn four times in the outline colour, offset left,
 * right, up and down by half of size, then once in the fill colour at the original rect.
 */
using UnityEngine;

public static class GuiOutline {
    public static void DrawOutline(Rect rect, string text, GUIStyle style, Color outColor, Color inColor, float size) {
        float halfSize = size * 0.5f;
        GUIStyle clone = new GUIStyle(style);
        Color defaultColor = GUI.color;

        // Draw outline
        style.normal.textColor = outColor;
        GUI.color = outColor;

        // For size 2 the copies land at x-1, x+1, y-1 and y+1, and the rect ends back at its
        // start.
        rect.x -= halfSize;
        GUI.Label(rect, text, style);

        rect.x += size;
        GUI.Label(rect, text, style);

        rect.x -= halfSize;
        rect.y -= halfSize;
        GUI.Label(rect, text, style);

        rect.y += size;
        GUI.Label(rect, text, style);

        rect.y -= halfSize;

        // Draw in
        style.normal.textColor = inColor;
        GUI.color = defaultColor;
        GUI.Label(rect, text, style);

        // The caller's style gets its own text colour back.
        style.normal.textColor = clone.normal.textColor;
    }
}
