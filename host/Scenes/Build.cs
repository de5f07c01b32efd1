// Small helpers for the scene builders: objects, UI objects and widgets, components, prefabs, and
// the one helper that fills a component's unset engine-typed fields (panels, texts, images,
// audio...) with fresh plain objects, as a scene file would hold them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    public static partial class Scenes
    {
        public static GameObject Obj(string name, Transform parent = null, Vector3 position = default)
        {
            var g = new GameObject(name);
            if (parent != null) g.transform.SetParent(parent, false);
            g.transform.localPosition = position;
            return g;
        }

        public static GameObject UI(string name, Transform parent = null)
        {
            var g = new GameObject(name, typeof(RectTransform));
            if (parent != null) g.transform.SetParent(parent, false);
            return g;
        }

        /// <summary>Adds a component, lets the caller set its fields, then fills the rest.</summary>
        public static T Add<T>(GameObject g, Action<T> setup = null) where T : Component
        {
            T c = g.AddComponent<T>();
            setup?.Invoke(c);
            Fill(c);
            return c;
        }

        /// <summary>A prefab asset: built like a scene object, kept out of every scene.</summary>
        public static GameObject Prefab(string name, string resourcesPath = null)
        {
            var g = Engine.MakePrefab(new GameObject(name, typeof(RectTransform)));
            if (resourcesPath != null) Resources.Register(resourcesPath, g);
            return g;
        }

        public static GameObject Hidden(GameObject g) { g.SetActive(false); return g; }

        public static TextMeshProUGUI TextUI(string name, Transform parent, string text = "")
        {
            var t = UI(name, parent).AddComponent<TextMeshProUGUI>();
            t.text = text;
            return t;
        }

        public static Button ButtonUI(string name, Transform parent, string text, UnityAction click)
        {
            var t = TextUI(name, parent, text);
            t.gameObject.AddComponent<Image>();
            var b = t.gameObject.AddComponent<Button>();
            if (click != null) b.onClick.AddListener(click);
            return b;
        }

        static T Widget<T>(string name, Transform parent) where T : Component => UI(name, parent).AddComponent<T>();

        /// <summary>A dropdown showing its choice in its own text; set (if any) runs on each change.</summary>
        static TMP_Dropdown DropdownUI(string name, Transform parent, UnityAction set, params string[] options)
        {
            var d = Widget<TMP_Dropdown>(name, parent);
            d.captionText = d.gameObject.AddComponent<TextMeshProUGUI>();
            d.AddOptions(new List<string>(options));
            if (set != null) d.onValueChanged.AddListener(_ => set());
            return d;
        }

        static Toggle ToggleUI(string name, Transform parent, UnityAction set)
        {
            var t = Widget<Toggle>(name, parent);
            t.onValueChanged.AddListener(_ => set());
            return t;
        }

        static Slider SliderUI(string name, Transform parent, float value, UnityAction set)
        {
            var s = Widget<Slider>(name, parent);
            s.value = value;
            s.onValueChanged.AddListener(_ => set());
            return s;
        }

        /// <summary>A full-screen fade; with a length, its clip hides it again at the end.</summary>
        static GameObject Fade(string name, Transform parent, float length)
        {
            var g = Hidden(UI(name, parent));
            g.AddComponent<Image>();
            if (length > 0)
            {
                g.AddComponent<Animator>().AddClip("Entry", length, null, (length, "Unactive"));
                g.AddComponent<UnactiveEffect>();
            }
            return g;
        }

        /// <summary>A prefab of a world object (a plain Transform), put at a Resources path if given.</summary>
        public static GameObject WorldPrefab(string name, string resourcesPath = null)
        {
            var g = Engine.MakePrefab(new GameObject(name));
            if (resourcesPath != null) Resources.Register(resourcesPath, g);
            return g;
        }

        public static EventSystem EventSystemObject() => Obj("EventSystem").AddComponent<EventSystem>();

        static bool EngineType(Type t) => t.Assembly == typeof(Object).Assembly && !t.IsGenericType;

        /// <summary>Gives each unset serialized field whose type is the engine's a fresh plain object:
        /// a child object with that component, a child object, or a blank asset.</summary>
        public static T Fill<T>(T c) where T : Component
        {
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsNotSerialized) continue;
                    Type ft = f.FieldType;
                    if (!EngineType(ft) || !typeof(Object).IsAssignableFrom(ft) || f.GetValue(c) is Object o && o != null) continue;
                    f.SetValue(c, Make(ft, f.Name, c.transform));
                }
            return c;
        }

        static Object Make(Type type, string name, Transform parent)
        {
            if (type == typeof(GameObject)) return Child(name, parent);
            if (type == typeof(Transform) || type == typeof(RectTransform)) return Child(name, parent).transform;
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract) return null;
                var g = Child(name, parent);
                return g.GetComponent(type) ?? g.AddComponent(type);
            }
            if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null)
                type = typeof(Texture).IsAssignableFrom(type) ? typeof(Texture2D) : null;
            if (type == null) return null;
            var asset = (Object)Activator.CreateInstance(type);
            asset.name = name;
            return asset;
        }

        static GameObject Child(string name, Transform parent)
        {
            var existing = parent.Find(name);
            if (existing != null) return existing.gameObject;
            return UI(name, parent);
        }
    }
}
