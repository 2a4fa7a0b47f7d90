using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Each test starts from a clean engine state and its own temporary persistentDataPath.</summary>
    public abstract class EngineTest : IDisposable
    {
        protected EngineTest()
        {
            Host.Log = null;
            Host.Reset();
        }

        public virtual void Dispose()
        {
            Host.Reset();
        }

        /// <summary>A UI object under a parent, with its components.</summary>
        protected static GameObject UI(string name, Transform parent, params Type[] components)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }
    }
}
