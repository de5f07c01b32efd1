// Small helpers for the scene builders: objects, UI objects, components, and the one helper that
// fills a component's unset engine-typed fields (panels, texts, images, audio...) with fresh
// plain objects, as a scene file would hold them.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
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
