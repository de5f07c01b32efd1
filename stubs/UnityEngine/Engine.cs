// The stand-in engine's core (no Unity counterpart): object registry, the MonoBehaviour life
// cycle in Unity's order, the frame loop, coroutines, Invoke, Destroy and scene switching.
// The host drives it with Engine.Step and registers scene builders with Engine.scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<(Object obj, float time)> delayedDestroy = new List<(Object, float)>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Behaviour> deferred = new List<Behaviour>();
        static int deferDepth;
        static float fixedAccumulator;
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

        /// <summary>Scene builders by scene name; each builds in code what the scene file holds.</summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static Scene currentScene = new Scene("");
        internal static AsyncOperation pendingLoad;
        /// <summary>Exceptions thrown by game code inside engine calls, as Unity logs them.</summary>
        public static readonly List<Exception> errors = new List<Exception>();
        internal static Action endOfFrame;

        /// <summary>Bumped whenever any object's active state, parent or life changes.</summary>
        internal static int hierarchyVersion;
        internal static void Register(GameObject g) { objects.Add(g); componentVersion++; }
        internal static IEnumerable<GameObject> AllGameObjects() => objects.Where(g => !g.destroyed && !IsPrefab(g)).ToArray();
        internal static IEnumerable<GameObject> Roots() => objects.Where(g => !g.destroyed && g.tr.parentField == null && !g.isPrefab).ToArray();
        static bool IsPrefab(GameObject g) { for (Transform t = g.tr; t != null; t = t.parentField) if (t.go.isPrefab) return true; return false; }

        /// <summary>Bumped whenever a component is added or destroyed.</summary>
        internal static int componentVersion;
        static Component[] liveComponents;
        static (int, int) liveKey = (-1, -1);
        /// <summary>The components of the active objects, in object order, kept until the
        /// hierarchy or the components change.</summary>
        internal static Component[] LiveComponents()
        {
            if (liveKey != (hierarchyVersion, componentVersion))
            {
                liveComponents = objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components).Where(c => !c.destroyed).ToArray();
                liveKey = (hierarchyVersion, componentVersion);
            }
            return liveComponents;
        }

        internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(type)) return Resources.Loaded().Where(type.IsInstanceOfType);
            if (!includeInactive) return LiveComponents().Where(type.IsInstanceOfType).ToArray();
            return AllGameObjects()
                .SelectMany(g => g.components)
                .Where(c => type.IsInstanceOfType(c) && !c.destroyed)
                .Cast<Object>();
        }

        /// <summary>Marks a GameObject as a prefab asset: it lives outside every scene, gets no
        /// life-cycle calls, and Instantiate copies it.</summary>
        public static GameObject MakePrefab(GameObject g) { g.isPrefab = true; hierarchyVersion++; return g; }

        /// <summary>Holds Awake and OnEnable back until the outermost EndDefer, as a scene file
        /// is read whole before its objects wake.</summary>
        public static void BeginDefer() => deferDepth++;
        public static void EndDefer()
        {
            if (--deferDepth > 0) return;
            var list = deferred.ToArray();
            deferred.Clear();
            foreach (var b in list) Wake(b);
        }

        internal static void Added(Component c)
        {
            componentVersion++;
            if (!(c is Behaviour b)) return;
            if (deferDepth > 0) deferred.Add(b); else Wake(b);
        }

        static void Wake(Behaviour b)
        {
            if (b.destroyed || !b.go.activeInHierarchy) return;
            if (!b.awoken) { b.awoken = true; Message(b, "Awake"); }
            if (b.enabledField && !b.destroyed && b.go.activeInHierarchy) Enable(b);
        }
        static void Enable(Behaviour b)
        {
            if (b.onEnabledCalled) return;
            b.onEnabledCalled = true;
            Message(b, "OnEnable");
        }
        static void Disable(Behaviour b)
        {
            if (!b.onEnabledCalled) return;
            b.onEnabledCalled = false;
            Message(b, "OnDisable");
        }

        internal static void ActiveChanged(GameObject g, bool nowActive)
        {
            if (deferDepth > 0 && nowActive) { foreach (var b in g.GetComponentsInChildren<Behaviour>(true)) if (!deferred.Contains(b)) deferred.Add(b); return; }
            if (!nowActive) Physics.Forget(g);
            foreach (var b in g.GetComponentsInChildren<Behaviour>(true))
            {
                if (nowActive) Wake(b);
                else if (!b.go.activeInHierarchy)
                {
                    Disable(b);
                    if (b is MonoBehaviour mb) StopAll(mb);
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.go == null || !b.go.activeInHierarchy || deferDepth > 0 && !b.awoken) return;
            if (b.enabledField) Wake(b); else Disable(b);
        }
        static MethodInfo[] Methods(Type t, string name)
        {
            if (methodCache.TryGetValue((t, name), out var ms)) return ms;
            var list = new List<MethodInfo>();
            for (Type x = t; x != null && x != typeof(object); x = x.BaseType)
                list.AddRange(x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name && !m.IsAbstract));
            return methodCache[(t, name)] = list.ToArray();
        }

        /// <summary>Calls a method by name as Unity's messages do (private ones too), with the
        /// argument if the method takes one; exceptions are logged and kept in errors.</summary>
        public static object Message(Object target, string name, object arg = null)
        {
            var ms = Methods(target.GetType(), name);
            if (ms.Length == 0) return null;
            var m = (arg != null ? ms.FirstOrDefault(x => x.GetParameters().Length == 1) : null)
                    ?? ms.FirstOrDefault(x => x.GetParameters().Length == 0) ?? ms.FirstOrDefault(x => x.GetParameters().Length == 1);
            if (m == null) return null;
            try
            {
                object r = m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (r is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
                return r;
            }
            catch (TargetInvocationException ex) { Fail(ex.InnerException, target, name); return null; }
        }
        internal static void Fail(Exception ex, Object target, string where)
        {
            errors.Add(ex);
            Debug.LogError($"{ex.GetType().Name} in {target?.GetType().Name}.{where}: {ex.Message}\n{ex.StackTrace}");
        }

        // ---- coroutines and invokes ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            c.stack.Push(routine);
            // On an inactive object this stub returns a Coroutine that is already stopped and logs
            // nothing. Unity logs an error and starts nothing.
            if (owner.go == null || !owner.go.activeInHierarchy) { c.stopped = true; return c; }
            coroutines.Add(c);
            c.lastFrame = Time.frameCount;
            Advance(c);
            return c;
        }
        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine) { foreach (var c in coroutines) if (c.owner == owner && c.routine == routine) c.stopped = true; }
        internal static void StopAll(MonoBehaviour owner) { foreach (var c in coroutines) if (c.owner == owner) c.stopped = true; }

        static void Advance(Coroutine c)
        {
            while (!c.stopped)
            {
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Fail(ex, c.owner, "coroutine"); c.stopped = true; break; }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { c.done = true; break; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.wait = y;
                if (y is WaitForSeconds ws) c.until = Time.time + ws.seconds;
                else if (y is WaitForSecondsRealtime wr) c.until = Time.realtimeSinceStartup + wr.waitTime;
                break;
            }
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            object w = c.wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            switch (w)
            {
                case null: return true;
                case WaitForSeconds _: return Time.time >= c.until - 1e-5f;
                case WaitForSecondsRealtime _: return Time.realtimeSinceStartup >= c.until - 1e-5f;
                case Coroutine other: return other.done || other.stopped;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.stopped || c.done) continue;
                if (c.owner == null || !c.owner.go.activeInHierarchy) { c.stopped = true; continue; }
                if (!endOfFrame && c.lastFrame == Time.frameCount && !(c.wait is WaitForEndOfFrame)) continue;
                if (!Ready(c, endOfFrame)) continue;
                c.lastFrame = Time.frameCount;
                Advance(c);
            }
            coroutines.RemoveAll(c => c.stopped || c.done);
        }

        internal class Invocation { public MonoBehaviour target; public string method; public float due; }
        internal static void AddInvoke(MonoBehaviour target, string method, float time)
        {
            invokes.Add(new Invocation { target = target, method = method, due = Time.time + time });
        }
        static void RunInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (!invokes.Contains(inv) || Time.time < inv.due - 1e-5f) continue;
                invokes.Remove(inv);
                if (inv.target != null) Message(inv.target, inv.method);
            }
        }

        // ---- destroy ----
        internal static void DestroyLater(Object o, float t) => delayedDestroy.Add((o, Time.time + t));
        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            // A Transform passed here destroys its whole GameObject. Unity refuses to destroy a
            // Transform and logs an error.
            if (o is GameObject g)
            {
                foreach (var child in g.tr.children.ToArray()) DestroyNow(child.go);
                foreach (var c in g.components.ToArray()) DestroyComponent(c);
                g.destroyed = true;
                g.tr.destroyed = true;
                hierarchyVersion++;
                g.tr.parentField?.children.Remove(g.tr);
                objects.Remove(g);
            }
            else if (o is Transform t) DestroyNow(t.go);
            else if (o is Component c) { DestroyComponent(c); c.go.components.Remove(c); }
            else o.destroyed = true;
        }
        static void DestroyComponent(Component c)
        {
            componentVersion++;
            if (c is Behaviour b)
            {
                if (b.onEnabledCalled) Disable(b);
                if (b is MonoBehaviour mb) { StopAll(mb); invokes.RemoveAll(i => i.target == mb); }
                if (b.awoken) Message(b, "OnDestroy");
            }
            c.destroyed = true;
        }

        // ---- frame loop ----
        /// <summary>Runs one frame: scene switch, Start, fixed steps and physics, Start, Update,
        /// coroutines, Invoke, LateUpdate, end of frame, then Destroy.</summary>
        public static void Step()
        {
            ProcessSceneLoad();
            Time.BeginFrame();
            Input.BeginFrame();
            // Scripts made since the last frame start before its fixed steps, as Unity's player loop has it.
            RunStarts();
            fixedAccumulator += Time.deltaTime;
            int steps = 0;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f && steps++ < 5)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixed = true;
                CallAll("FixedUpdate");
                Physics.Step();
                Time.inFixed = false;
            }
            if (Time.timeScale == 0) fixedAccumulator = 0;
            RunStarts();
            CallAll("Update");
            RunCoroutines(false);
            RunInvokes();
            CallAll("LateUpdate");
            endOfFrame?.Invoke();
            RunCoroutines(true);
            foreach (var d in delayedDestroy.ToArray()) if (Time.time >= d.time) { delayedDestroy.Remove(d); destroyQueue.Add(d.obj); }
            var q = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (var o in q) DestroyNow(o);
        }

        static IEnumerable<Behaviour> Live() => LiveComponents().OfType<Behaviour>();

        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                var todo = Live().Where(b => !b.started && b.onEnabledCalled).ToArray();
                if (todo.Length == 0) return;
                foreach (var b in todo)
                {
                    if (b.started || !b.isActiveAndEnabled) continue;
                    b.started = true;
                    Message(b, "Start");
                }
            }
        }

        static void CallAll(string name)
        {
            foreach (var b in Live())
                if (b.started && b.isActiveAndEnabled && !b.destroyed) Message(b, name);
        }

        // ---- scenes ----
        internal static AsyncOperation RequestLoad(string name)
        {
            if (!scenes.ContainsKey(name)) throw new ArgumentException($"Scene '{name}' couldn't be loaded because it has no builder");
            pendingLoad = new AsyncOperation { sceneName = name };
            return pendingLoad;
        }

        static void ProcessSceneLoad()
        {
            var op = pendingLoad;
            if (op == null) return;
            // A requested load finishes at the start of the next Step in one go, with progress
            // jumping to 0.9 and then 1. Unity loads in the background over several frames.
            op.progressField = 0.9f;
            if (!op.allowSceneActivation) return;
            pendingLoad = null;
            LoadNow(op.sceneName);
            op.progressField = 1f;
            op.isDoneField = true;
        }

        /// <summary>Unloads the current scene and builds the named one; its objects wake when the
        /// builder is done.</summary>
        public static void LoadNow(string name)
        {
            foreach (var g in Roots()) DestroyNow(g);
            coroutines.RemoveAll(c => c.owner == null || c.owner.destroyed);
            currentScene = new Scene(name);
            Time.levelLoadTime = Time.time;
            BeginDefer();
            try { scenes[name](); }
            finally { EndDefer(); }
        }

        /// <summary>Clears every object and queue: a fresh engine, as at program start.</summary>
        public static void Reset()
        {
            foreach (var g in objects.ToArray()) if (!IsPrefab(g)) DestroyNow(g);
            objects.Clear(); destroyQueue.Clear(); delayedDestroy.Clear(); invokes.Clear(); coroutines.Clear(); deferred.Clear();
            deferDepth = 0; fixedAccumulator = 0; pendingLoad = null; errors.Clear();
            currentScene = new Scene("");
            Time.Reset(); Input.Reset(); Resources.Reset();
            Application.quitRequested = false; Application.openedUrls.Clear();
            Random.InitState(12345);
        }
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float until;
        internal int lastFrame;
        internal bool stopped, done;
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSecondsRealtime : YieldInstruction { internal float waitTime; public WaitForSecondsRealtime(float time) { waitTime = time; } }

    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        internal float progressField;
        internal bool isDoneField;
        public bool allowSceneActivation { get; set; } = true;
        public float progress => progressField;
        public bool isDone => isDoneField;
    }

    public static class Time
    {
        public const float frameStep = 0.02f;
        internal static bool inFixed;
        static float dt, unscaledDt;
        internal static float levelLoadTime;
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime => inFixed ? fixedDeltaTime : dt;
        public static float unscaledDeltaTime => unscaledDt;
        public static float fixedDeltaTime { get; set; } = frameStep;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup => unscaledTime;
        public static float timeSinceLevelLoad => time - levelLoadTime;
        public static int frameCount { get; private set; }
        internal static void BeginFrame()
        {
            // Every frame lasts exactly frameStep, so time grows by 0.02 per frame at timeScale 1
            // and by 0.01 at 0.5, and realtimeSinceStartup counts the same unscaled 0.02 steps.
            // Unity takes both from the clock.
            frameCount++;
            unscaledDt = frameStep;
            dt = frameStep * timeScale;
            time += dt;
            unscaledTime += frameStep;
        }
        internal static void Reset() { time = unscaledTime = levelLoadTime = 0; frameCount = 0; timeScale = 1; dt = unscaledDt = 0; }
    }
}
