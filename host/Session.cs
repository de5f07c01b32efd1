// The host's session: it plays Unity's part, building the scenes (Scenes), running the frame
// loop and turning typed commands into input. Tests drive the game through the same commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Object = UnityEngine.Object;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public class Session
    {
        public readonly TextWriter output;

        /// <summary>
        /// The order matters: the engine is reset, the builders are registered and input is
        /// configured before the Menu scene is loaded, and then one frame is run before the first
        /// command.
        /// </summary>
        public Session(TextWriter output)
        {
            this.output = output;
            Engine.Reset();
            Scenes.Register();
            Scenes.ConfigureInput();
            Engine.LoadNow("Menu");
            Frames(1);
        }

        public static readonly string[] help =
        {
            "frames [N]            run N frames (one frame is 0.02 s)",
            "wait S                run S seconds",
            "press INPUT [N]       press for N frames (default 1), then let go",
            "hold INPUT | release INPUT",
            "                      INPUT: a key (E, Space, Alpha1, Mouse0...), button:NAME (legacy), action:NAME (Rewired)",
            "mouse X Y | scroll A  move the mouse, turn the wheel",
            "click PATH [right] | hover PATH | drag PATH PATH   pointer on a UI or world object by its path;",
            "                      PATH#N is the N-th of the objects that PATH names (from 1)",
            "type PATH TEXT        type into an input field",
            "pick PATH VALUE       choose a dropdown entry (index) or a slider value",
            "show                  print the screen: the active texts and controls",
            "quit",
        };

        /// <summary>Runs one command; false once the player or the game quits.</summary>
        public bool Run(string line) => Execute(line) && !Application.quitRequested;

        bool Execute(string line)
        {
            // Words are split on spaces with empty entries dropped, so the text for type is joined
            // again with single spaces: "a  b" becomes "a b".
            string[] a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0) return true;
            string rest(int i) => string.Join(" ", a.Skip(i));
            switch (a[0].ToLowerInvariant())
            {
                case "quit": case "exit": return false;
                case "help": foreach (var h in help) output.WriteLine(h); return true;
                // A count that is not an integer makes int.Parse throw.
                case "frames": Frames(a.Length > 1 ? int.Parse(a[1]) : 1); return true;
                // Seconds are turned into whole frames: "wait 1" with a 0.02 s step runs 50
                // frames.
                case "wait": Frames((int)Math.Round(F(a[1]) / Time.frameStep)); return true;
                case "press":
                    // The key is held for n frames and n + 1 frames are run, so the release is
                    // seen too: "press E" runs two frames.
                    int n = a.Length > 2 ? int.Parse(a[2]) : 1;
                    Input.Tap(Key(a[1]), n);
                    Frames(n + 1);
                    return true;
                case "hold": Input.SetKey(Key(a[1]), true); Frames(1); return true;
                case "release": Input.SetKey(Key(a[1]), false); Frames(1); return true;
                case "mouse": Input.SetMousePosition(new Vector2(F(a[1]), F(a[2]))); Frames(1); return true;
                case "scroll": Input.Scroll(F(a[1])); Frames(1); return true;
                // The right button is used only when the third word is exactly "right".
                case "click": Pointer.Click(Find(a[1]), a.Length > 2 && a[2] == "right" ? PointerEventData.InputButton.Right : PointerEventData.InputButton.Left); Frames(1); return true;
                case "hover": Pointer.MoveTo(Find(a[1])); Frames(1); return true;
                case "drag": Pointer.DragAndDrop(Find(a[1]), Find(a[2])); Frames(1); return true;
                case "type": Pointer.Type(Find(a[1]), rest(2)); Frames(1); return true;
                case "pick": Pointer.Pick(Find(a[1]), F(a[2])); Frames(1); return true;
                case "show": Show(); return true;
                default: output.WriteLine("unknown command: " + a[0] + " (help lists them)"); return true;
            }
        }

        /// <summary>
        /// The invariant culture makes "0.5" parse the same on every system locale.
        /// </summary>
        static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        public void Frames(int n)
        {
            for (int i = 0; i < n; i++) Engine.Step();
        }

        /// <summary>A key by name, or the first key of a legacy button or a Rewired action.</summary>
        public static KeyCode Key(string input)
        {
            // Substring(7) drops the seven-character "button:" prefix, and the first key listed
            // for that button is used.
            if (input.StartsWith("button:")) return Input.buttons[input.Substring(7)][0];
            if (input.StartsWith("action:")) return ActionKey(input.Substring(7));
            // Key names are matched without regard to case, so "space" and "Space" give the same
            // key.
            if (Enum.TryParse(input, true, out KeyCode k)) return k;
            throw new ArgumentException("no such key: " + input);
        }

        static KeyCode ActionKey(string action)
        {
            // Only player 0's keyboard maps with the "Default" layout are searched, category by
            // category, and the first element bound to the action wins.
            var maps = Rewired.ReInput.players.GetPlayer(0).controllers.maps;
            int id = Rewired.ReInput.mapping.GetAction(action)?.id ?? throw new ArgumentException("no such action: " + action);
            foreach (var category in new[] { "Default", "UI", "Tutorial" })
            {
                var element = maps.GetMap(Rewired.ControllerType.Keyboard, 0, category, "Default")?.ElementMapsWithAction(id).FirstOrDefault();
                if (element != null) return element.keyCode;
            }
            throw new ArgumentException("no key for action " + action);
        }

        /// <summary>An active object by its path from a root ("Canvas/Menu/Play"), or by the end
        /// of its path; "PATH#N" is the N-th active match (from 1, in scene order).</summary>
        public static GameObject Find(string path)
        {
            // A '#' at index 0 is not taken as an index; "Canvas/Menu/Play#2" gives n = 2.
            int hash = path.LastIndexOf('#'), n = hash > 0 ? int.Parse(path.Substring(hash + 1)) : 1;
            if (hash > 0) path = path.Substring(0, hash);
            var all = Active().ToArray();
            // Full path matches win; only when there are none are the paths ending in "/" plus the
            // name tried, so "Play" never matches "Replay". If n is out of range, including 0,
            // ElementAtOrDefault returns null and the lookup throws.
            var whole = all.Where(g => PathOf(g) == path).ToArray();
            return (whole.Length > 0 ? whole : all.Where(g => PathOf(g).EndsWith("/" + path)).ToArray()).ElementAtOrDefault(n - 1)
                ?? throw new ArgumentException("no active object at " + path + (hash > 0 ? "#" + n : ""));
        }

        /// <summary>
        /// Builds the path by prepending parent names up to the root, for example
        /// "Canvas/MainUI/MainMenu/Exit".
        /// </summary>
        public static string PathOf(GameObject g)
        {
            string p = g.name;
            for (Transform t = g.transform.parent; t != null; t = t.parent) p = t.name + "/" + p;
            return p;
        }

        /// <summary>The active objects in scene order: the roots in their order, each before its children.</summary>
        static IEnumerable<GameObject> Active()
        {
            // An inactive object cuts off its whole subtree, and Prepend lists each object before
            // its children.
            IEnumerable<GameObject> Walk(Transform t) => t.gameObject.activeInHierarchy ? t.Cast<Transform>().SelectMany(Walk).Prepend(t.gameObject) : Enumerable.Empty<GameObject>();
            // Root objects are ordered by sibling index, which gives the scene order behind Find's
            // PATH#N.
            return Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).OrderBy(t => t.GetSiblingIndex()).SelectMany(Walk);
        }

        /// <summary>Prints the scene, then each active object that shows a text or is a control.</summary>
        public void Show()
        {
            output.WriteLine("scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            foreach (var g in Active()) Describe(g.transform);
        }

        void Describe(Transform t)
        {
            var parts = new List<string>();
            foreach (var c in t.GetComponents<Component>())
            {
                // Disabled behaviours add nothing, so a disabled text or control is not printed.
                if (c is Behaviour b && !b.enabled) continue;
                // Texts are trimmed and line breaks are shown as " | ", so one object prints on
                // one line.
                if (c is TMP_Text text && text.text?.Trim().Length > 0) parts.Add("\"" + text.text.Trim().Replace("\n", " | ") + "\"");
                switch (c)
                {
                    case Button _: parts.Add("[button]"); break;
                    case Toggle toggle: parts.Add("[toggle " + (toggle.isOn ? "on" : "off") + "]"); break;
                    case Slider slider: parts.Add("[slider " + slider.value.ToString("0.##", CultureInfo.InvariantCulture) + "]"); break;
                    case TMP_Dropdown dropdown: parts.Add("[dropdown " + dropdown.value + "]"); break;
                    case TMP_InputField input: parts.Add("[input \"" + input.text + "\"]"); break;
                    // An Image is listed only when it is less than full, so the loading bar at
                    // zero prints "[fill 0]" while ordinary images stay quiet.
                    case Image image when image.fillAmount < 0.999f: parts.Add("[fill " + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture) + "]"); break;
                }
            }
            // Objects with nothing to show are not printed.
            if (parts.Count > 0) output.WriteLine(PathOf(t.gameObject) + " " + string.Join(" ", parts));
        }
    }
}
