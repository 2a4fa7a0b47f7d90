using System;
using System.Collections.Generic;
using UnityEngine;

namespace lib
{
    /// <summary>
    /// Typed event bus: listeners are kept by event type, and Dispatch calls the listeners of the
    /// event's own type in the order they were added.
    /// </summary>
    public class EventManager : MonoBehaviour
    {
        public static EventManager Instance;

        public delegate void EventDelegate<T>(T e) where T : CustomEvent;

        private Dictionary<System.Type, List<KeyValuePair<Delegate, Action<CustomEvent>>>> listeners = new Dictionary<System.Type, List<KeyValuePair<Delegate, Action<CustomEvent>>>>();

        void Awake()
        {
            Instance = this;
        }

        public void AddListener<T>(EventDelegate<T> listener) where T : CustomEvent
        {
            if (!listeners.ContainsKey(typeof(T)))
            {
                listeners[typeof(T)] = new List<KeyValuePair<Delegate, Action<CustomEvent>>>();
            }

            // A listener added twice is called once.
            if (listeners[typeof(T)].Exists(pair => pair.Key.Equals(listener)) == false)
            {
                listeners[typeof(T)].Add(new KeyValuePair<Delegate, Action<CustomEvent>>(listener, e => listener((T)e)));
            }
        }

        public void RemoveListener<T>(EventDelegate<T> listener) where T : CustomEvent
        {
            if (listeners.ContainsKey(typeof(T)))
            {
                listeners[typeof(T)].RemoveAll(pair => pair.Key.Equals(listener));
            }
        }

        public void Dispatch(CustomEvent e)
        {
            if (listeners.ContainsKey(e.GetType()))
            {
                foreach (KeyValuePair<Delegate, Action<CustomEvent>> pair in listeners[e.GetType()].ToArray())
                {
                    pair.Value(e);
                }
            }
        }
    }
}
