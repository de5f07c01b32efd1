// Stand-in for UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour and
// ScriptableObject: Unity's object model with its null semantics, life cycle and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId = 1;
        internal int id = nextId++;
        internal bool destroyed;
        string objName = "";

        public virtual string name { get => objName; set => objName = value; }
        public int GetInstanceID() => id;
        /// <summary>
        /// Uses the short type name, as in "Player (GameObject)". Unity prints the full type name,
        /// as in "Player (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name + " (" + GetType().Name + ")";
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => id;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            if (t > 0) Engine.DestroyLater(obj, t); else Engine.destroyQueue.Add(obj);
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Instantiate((Object)original, parent, worldPositionStays);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Instantiate((Object)original, position, rotation, parent);
        public static Object Instantiate(Object original) => Instantiate(original, null, false);
        public static Object Instantiate(Object original, Transform parent) => Instantiate(original, parent, false);
        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            return Cloner.Clone(original, parent, go =>
            {
                var src = (original as GameObject ?? ((Component)original).gameObject).transform;
                if (parent != null && worldPositionStays)
                {
                    go.transform.position = src.position; go.transform.rotation = src.rotation;
                }
            });
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Instantiate(original, position, rotation, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return Cloner.Clone(original, parent, go => { go.transform.position = position; go.transform.rotation = rotation; });
        }

        public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() => FindObjectsOfType<T>(false);
        public static T[] FindObjectsOfType<T>(bool includeInactive) => Engine.FindAll(typeof(T), includeInactive).OfType<T>().ToArray();
        // As Unity, the array's element type is the type asked for, so `(T[])FindObjectsOfType(typeof(T))` works.
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = Engine.FindAll(type, false).ToArray();
            var typed = (Object[])Array.CreateInstance(type, found.Length);
            Array.Copy(found, typed, found.Length);
            return typed;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Engine.Message(so, "Awake");
            Engine.Message(so, "OnEnable");
            return so;
        }
    }

    public class GameObject : Object
    {
        internal Transform tr;
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool isPrefab;
        internal SceneManagement.Scene sceneField;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            tr = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            tr.go = this;
            this.components.Add(tr);
            sceneField = Engine.currentScene;
            Engine.Register(this);
            foreach (var t in components) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfField;
        int activeVersion = -1;
        bool activeCache;
        public bool activeInHierarchy
        {
            get
            {
                if (activeVersion != Engine.hierarchyVersion)
                {
                    activeCache = !destroyed && !isPrefab && activeSelfField && (tr.parent == null || tr.parent.gameObject.activeInHierarchy);
                    activeVersion = Engine.hierarchyVersion;
                }
                return activeCache;
            }
        }
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            bool before = activeInHierarchy;
            activeSelfField = value;
            Engine.hierarchyVersion++;
            if (before != activeInHierarchy) Engine.ActiveChanged(this, !before);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) && !(tr is RectTransform))
            {
                var rt = new RectTransform();
                rt.CopyFrom(tr);
                components[components.IndexOf(tr)] = rt;
                Engine.componentVersion++;
                tr = rt;
                return rt;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            c.name = name;
            components.Add(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public T[] GetComponents<T>() => components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var list = new List<Component>();
            Collect(this, type, includeInactive, list);
            return list.ToArray();
        }
        static void Collect(GameObject g, Type type, bool includeInactive, List<Component> list)
        {
            if (!includeInactive && !g.activeSelfField) return;
            list.AddRange(g.components.Where(c => type.IsInstanceOfType(c) && !c.destroyed));
            foreach (var child in g.tr.children.ToArray()) Collect(child.gameObject, type, includeInactive, list);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = tr; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy || t.gameObject.isPrefab) { T c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default;
        }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            for (Transform t = tr; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy || t.gameObject.isPrefab) list.AddRange(t.gameObject.GetComponents<T>());
            return list.ToArray();
        }

        public void SendMessage(string method) => SendMessage(method, null);
        public void SendMessage(string method, object value)
        {
            foreach (var c in components.OfType<MonoBehaviour>().ToArray()) Engine.Message(c, method, value);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.Trim('/').Split(new[] { '/' }, 2);
                foreach (var g in Engine.Roots().Where(r => r.name == parts[0] && r.activeInHierarchy))
                {
                    var t = g.transform.Find(parts[1]);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return Engine.AllGameObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
        public static GameObject FindGameObjectWithTag(string tag) => Engine.AllGameObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.AllGameObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go?.tr;
        public override string name { get => go != null ? go.name : base.name; set { if (go != null) go.name = value; else base.name = value; } }
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string t) => go.tag == t;
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;
        internal bool awoken, started, onEnabledCalled;
        public bool enabled
        {
            get => enabledField;
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                Engine.EnabledChanged(this);
            }
        }
        public bool isActiveAndEnabled => enabledField && go != null && go.activeInHierarchy && onEnabledCalled;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutine(this, routine);
        public void StopAllCoroutines() => Engine.StopAll(this);
        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time);
    }

    // Deep copy of a GameObject hierarchy as Instantiate makes it: serialized fields are copied,
    // references inside the copied hierarchy point at the copies, Awake and OnEnable run after.
    static class Cloner
    {
        public static Object Clone(Object original, Transform parent, Action<GameObject> place)
        {
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                CopyFields(so, copy, new Dictionary<object, object>());
                copy.name = so.name + "(Clone)";
                return copy;
            }
            // A null original fails here with a NullReferenceException from the cast and member
            // access. Unity's Instantiate throws an ArgumentException saying the object to
            // instantiate is null.
            GameObject srcGo = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            Engine.BeginDefer();
            GameObject clone;
            try
            {
                clone = CopyTree(srcGo, map);
                clone.name = srcGo.name + "(Clone)";
                if (parent != null) clone.transform.SetParent(parent, false);
                place(clone);
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, pair.Value, map);
                foreach (var pair in map.ToArray())
                    if (pair.Key is Transform st) ((Transform)pair.Value).CopyPose(st, ReferenceEquals(pair.Value, clone.transform));
            }
            finally { Engine.EndDefer(); }
            return original is GameObject ? clone : (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name, src.tr is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            g.tag = src.tag; g.layer = src.layer; g.activeSelfField = src.activeSelfField;
            Engine.hierarchyVersion++;
            map[src] = g; map[src.tr] = g.tr;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.go = g;
                if (c is Behaviour b) ((Behaviour)nc).enabledField = b.enabledField;
                g.components.Add(nc);
                map[c] = nc;
            }
            foreach (var child in src.tr.children.ToArray())
            {
                var cg = CopyTree(child.gameObject, map);
                cg.tr.SetParent(g.tr, false);
            }
            foreach (var c in g.components) if (!(c is Transform)) Engine.Added(c);
            return g;
        }

        /// <summary>Whether t has a parameterless constructor.</summary>
        internal static bool Plain(Type t) => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        /// <summary>A new t: by its parameterless constructor, else (as Unity's serializer) made without running one.</summary>
        internal static object New(Type t, bool plain) => plain ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
        internal static IEnumerable<FieldInfo> SerializedFields(Type t)
        {
            for (; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsNotSerialized && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        yield return f;
        }

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (var f in SerializedFields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map));
            if (src is Behaviour && !(src is MonoBehaviour))
                foreach (var f in src.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly) f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            Type t = v.GetType();
            // Structs are returned as they are, so an Object reference held inside a serialized
            // struct still points at the source hierarchy after cloning. Unity's serializer remaps
            // such references to the copies, just as it does for fields held directly.
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
            if (v is Events.UnityEventBase ev) return ev.CloneFor(map);
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                return na;
            }
            if (v is IList list && t.IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in list) nl.Add(CopyValue(e, map));
                return nl;
            }
            bool plain = Plain(t);
            // Unity's serializer copies a game's [Serializable] class whatever its constructors.
            if (t.IsDefined(typeof(SerializableAttribute), false) && (plain || t.Assembly != typeof(object).Assembly))
            {
                var n = New(t, plain);
                CopyFields(v, n, map);
                return n;
            }
            // A value of a type that does not qualify, such as a Dictionary or a class without
            // [Serializable], is returned unchanged. The clone then shares that very object with
            // the source. Unity does not serialize these fields, so its clone keeps whatever its
            // own constructor or field initializer set.
            return v;
        }
    }
}
