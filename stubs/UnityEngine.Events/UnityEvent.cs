// Stand-in for Unity's UnityEngine.Events (the engine is not on this machine): UnityAction delegates and
// UnityEvents with runtime listeners (RemoveListener takes off every call to the same method on the same object); a clone keeps the listeners that call into objects of the clone.
// As Unity's, Invoke skips a listener whose target is a destroyed UnityEngine.Object.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 a);
    public delegate void UnityAction<T0, T1>(T0 a, T1 b);
    public delegate void UnityAction<T0, T1, T2>(T0 a, T1 b, T2 c);

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> listeners = new List<Delegate>();
        public void RemoveAllListeners() { listeners.Clear(); }
        protected void Fire(params object[] args)
        {
            foreach (var d in listeners.ToList())
            {
                if (d.Target is Object o && o == null) continue;
                try { d.DynamicInvoke(args); }
                catch (System.Reflection.TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
        }
        /// <summary>The copy an Instantiate makes: listeners on objects inside the clone follow the copies.</summary>
        internal UnityEventBase CloneFor(Dictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var d in listeners)
                if (d.Target is Object o && map.TryGetValue(o, out var m))
                    copy.listeners.Add(Delegate.CreateDelegate(d.GetType(), m, d.Method));
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction a) { listeners.Add(a); }
        public void RemoveListener(UnityAction a) { listeners.RemoveAll(d => d.Equals(a)); }
        public void Invoke() { Fire(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> a) { listeners.Add(a); }
        public void RemoveListener(UnityAction<T0> a) { listeners.RemoveAll(d => d.Equals(a)); }
        public void Invoke(T0 a) { Fire(a); }
    }
}
