/*
 * Keeps the hardware cursor in sync with a CursorType. Assigning currentCursor applies the
 * matching texture and hotspot only when the value actually changes, and Hide makes the cursor
 * invisible instead. Other scripts reach it through the static instance set in Awake.
 */
using UnityEngine;

public class CursorInteraction : MonoBehaviour
{
    // === CURSOR SETTINGS ===
    public Texture2D mainCursor;
    public Texture2D axeCursor;
    public Texture2D pickaxeCursor;
    public Texture2D handCursor;
    public Texture2D chestCursor;
    public Texture2D destroyCursor;
    public Texture2D dragCursor;

    /// <summary>
    /// Never assigned, so it keeps CursorMode's default value.
    /// </summary>
    private CursorMode cursorMode;

    CursorType _currentCursor;
    public CursorType currentCursor {
        get { return _currentCursor; }
        set {
            if(value != _currentCursor) {
                _currentCursor = value;
                SetCursor();
            }
        }
    }

    // ======================

    public static CursorInteraction instance;

    void Awake() {
        instance = this;
    }

    void Start() {
        // The setter skips unchanged values, so if the field already holds Normal nothing would be
        // applied; SetCursor is called directly to cover that case.
        currentCursor = CursorType.Normal;
        SetCursor();
    }

    /// <summary>
    /// Makes the cursor visible before the switch so any type set after Hide shows it again; each
    /// Vector2 is the hotspot, the texture pixel that marks the click point.
    /// </summary>
    void SetCursor() {
        // change cursor for each situation
        Cursor.visible = true;
        switch(_currentCursor) {
            case CursorType.Normal:
                Cursor.SetCursor(mainCursor, new Vector2(15, 9), cursorMode);
                break;
            case CursorType.Axe:
                Cursor.SetCursor(axeCursor, new Vector2(32, 0), cursorMode);
                break;
            case CursorType.Pickaxe:
                Cursor.SetCursor(pickaxeCursor, new Vector2(32, 0), cursorMode);
                break;
            case CursorType.Take:
                Cursor.SetCursor(handCursor, new Vector2(32, 12), cursorMode);
                break;
            case CursorType.Chest:
                Cursor.SetCursor(chestCursor, new Vector2(32, 10), cursorMode);
                break;
            case CursorType.Destroy:
                Cursor.SetCursor(destroyCursor, new Vector2(32, 0), cursorMode);
                break;
            case CursorType.Drag:
                Cursor.SetCursor(dragCursor, new Vector2(32, 0), cursorMode);
                break;
            case CursorType.Hide:
                Cursor.visible = false;
                break;
        }
    }
}
