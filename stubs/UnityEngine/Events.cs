// Stand-in for UnityEngine.Events: UnityEvent and UnityAction. Listeners that the scene wires
// (persistent listeners in Unity) are copied by Instantiate and pointed at the copies.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        protected readonly List<Delegate> listeners = new List<Delegate>();

        internal UnityEventBase CloneFor(Dictionary<object, object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var d in listeners)
                copy.listeners.Add(d.Target != null && map.TryGetValue(d.Target, out var t) ? Delegate.CreateDelegate(d.GetType(), t, d.Method) : d);
            return copy;
        }
        protected void Call(params object[] args)
        {
            foreach (var d in listeners.ToArray())
            {
                try { d.DynamicInvoke(args); }
                catch (System.Reflection.TargetInvocationException ex) { Engine.Fail(ex.InnerException, d.Target as Object, d.Method.Name); }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        /// <summary>
        /// Listeners can only be added: unlike Unity's UnityEvent, this stub has no RemoveListener
        /// or RemoveAllListeners.
        /// </summary>
        public void AddListener(UnityAction a) => listeners.Add(a);
        public void Invoke() => Call();
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> a) => listeners.Add(a);
        public void Invoke(T0 arg) => Call(arg);
    }
}
