// Stand-in for UnityEngine.Events (not Unity's code): UnityEvent and UnityAction.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> listeners = new List<Delegate>();

        public void RemoveAllListeners() => listeners.Clear();

        /// <summary>A copy for Instantiate: listeners on objects of the copied hierarchy point at their clones.</summary>
        internal UnityEventBase Copy(Dictionary<Object, Object> map)
        {
            // Listeners added in code are carried into the copy, unlike Unity's Instantiate, which
            // copies only serialized persistent listeners, so a clone there starts without them.
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (Delegate d in listeners)
            {
                if (d.Target is Object o && map.TryGetValue(o, out Object mapped))
                {
                    copy.listeners.Add(Delegate.CreateDelegate(d.GetType(), mapped, d.Method));
                }
                else
                {
                    copy.listeners.Add(d);
                }
            }
            return copy;
        }

        protected void Add(Delegate d) => listeners.Add(d);
        protected void Remove(Delegate d) => listeners.Remove(d);

        protected void InvokeAll(Action<Delegate> call)
        {
            foreach (Delegate d in listeners.ToList())
            {
                try
                {
                    call(d);
                }
                catch (Exception ex)
                {
                    Host.Report(ex);
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() => InvokeAll(d => ((UnityAction)d)());
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 arg0) => InvokeAll(d => ((UnityAction<T0>)d)(arg0));
    }
}
