// Stand-in for UnityEngine.Input (the legacy input manager) and KeyCode: one input state that
// the host sets before each frame; named buttons and axes resolve through the project's
// input-manager table below.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        BackQuote = 96, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> nextHeld = new HashSet<KeyCode>();
        static readonly List<(KeyCode key, int frames)> taps = new List<(KeyCode, int)>();
        static float nextScroll, scroll;
        static Vector3 nextMouse, mouse, mouseDelta;

        /// <summary>The input manager's buttons, as the project's settings name them.</summary>
        public static readonly Dictionary<string, KeyCode[]> buttons = new Dictionary<string, KeyCode[]>
        {
            { "Interact", new[] { KeyCode.E } },
            { "EndInteract", new[] { KeyCode.Escape } },
            { "Split", new[] { KeyCode.T } },
            { "Merge", new[] { KeyCode.N } },
            { "Use", new[] { KeyCode.U } },
            { "Run", new[] { KeyCode.LeftShift } },
            { "Submit", new[] { KeyCode.Return } },
            { "Cancel", new[] { KeyCode.Escape } },
        };
        /// <summary>Key axes: negative and positive keys.</summary>
        public static readonly Dictionary<string, (KeyCode neg, KeyCode pos)[]> axes = new Dictionary<string, (KeyCode, KeyCode)[]>
        {
            { "Horizontal", new[] { (KeyCode.A, KeyCode.D), (KeyCode.LeftArrow, KeyCode.RightArrow) } },
            { "Vertical", new[] { (KeyCode.S, KeyCode.W), (KeyCode.DownArrow, KeyCode.UpArrow) } },
        };

        // ---- the host's side ----
        /// <summary>Holds or releases a key (mouse buttons are Mouse0..Mouse6) from the next frame on.</summary>
        public static void SetKey(KeyCode key, bool pressed) { if (pressed) nextHeld.Add(key); else nextHeld.Remove(key); }
        /// <summary>Presses a key for the given number of frames, then lets it go.</summary>
        public static void Tap(KeyCode key, int frames = 1) { taps.Add((key, frames)); }
        public static void SetMousePosition(Vector2 p) { nextMouse = p; }
        public static void Scroll(float amount) { nextScroll += amount; }

        internal static void BeginFrame()
        {
            var now = new HashSet<KeyCode>(nextHeld);
            for (int i = 0; i < taps.Count; i++)
            {
                now.Add(taps[i].key);
                taps[i] = (taps[i].key, taps[i].frames - 1);
            }
            taps.RemoveAll(t => t.frames <= 0);
            down.Clear(); up.Clear();
            foreach (var k in now) if (!held.Contains(k)) down.Add(k);
            foreach (var k in held) if (!now.Contains(k)) up.Add(k);
            held.Clear(); held.UnionWith(now);
            mouseDelta = nextMouse - mouse;
            mouse = nextMouse;
            scroll = nextScroll; nextScroll = 0;
        }
        internal static void Reset() { held.Clear(); down.Clear(); up.Clear(); nextHeld.Clear(); taps.Clear(); scroll = nextScroll = 0; mouse = nextMouse = mouseDelta = Vector3.zero; }

        // ---- the game's side ----
        public static bool GetKey(KeyCode k) => held.Contains(k);
        public static bool GetKeyDown(KeyCode k) => down.Contains(k);
        public static bool GetKeyUp(KeyCode k) => up.Contains(k);
        public static bool GetMouseButton(int b) => held.Contains(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonDown(int b) => down.Contains(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonUp(int b) => up.Contains(KeyCode.Mouse0 + b);
        public static Vector3 mousePosition => mouse;
        /// <summary>
        /// The x component is always zero here, whereas Unity can report horizontal scrolling in x.
        /// </summary>
        public static Vector2 mouseScrollDelta => new Vector2(0, scroll);

        static KeyCode[] ButtonKeys(string name) => buttons.TryGetValue(name, out var k) ? k : throw new ArgumentException($"Input Button {name} is not setup.");
        public static bool GetButton(string name) => ButtonKeys(name).Any(GetKey);
        public static bool GetButtonDown(string name) => ButtonKeys(name).Any(GetKeyDown);
        /// <summary>
        /// There is no smoothing here: Unity's GetAxis eases key axes toward their target over
        /// several frames, while this stub always returns the raw value.
        /// </summary>
        public static float GetAxis(string name) => GetAxisRaw(name);
        public static float GetAxisRaw(string name)
        {
            switch (name)
            {
                case "Mouse ScrollWheel": return scroll;
                case "Mouse X": return mouseDelta.x * 0.1f;
                case "Mouse Y": return mouseDelta.y * 0.1f;
            }
            if (!axes.TryGetValue(name, out var pairs)) throw new ArgumentException($"Input Axis {name} is not setup.");
            float v = 0;
            foreach (var (neg, pos) in pairs) v += (GetKey(pos) ? 1 : 0) - (GetKey(neg) ? 1 : 0);
            return Mathf.Clamp(v, -1, 1);
        }
    }
}
