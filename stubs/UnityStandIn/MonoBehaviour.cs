// Stand-in for Unity's MonoBehaviour, coroutines and yield instructions (not Unity's code).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            object r = Host.Invoke(this, methodName, value, out bool found);
            return found && r is IEnumerator e ? StartCoroutine(e) : null;
        }
        public void StopCoroutine(Coroutine routine) => Host.StopCoroutines(this, c => c == routine);
        public void StopCoroutine(string methodName) => Host.StopCoroutines(this, c => c.MethodName == methodName);
        public void StopAllCoroutines() => Host.StopCoroutines(this, c => true);

        public void Invoke(string methodName, float time) => Host.Schedule(Time.time + time, () => Host.Call(this, methodName, null), this, methodName);
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            void Run()
            {
                Host.Call(this, methodName, null);
                Host.Schedule(Time.time + Math.Max(repeatRate, Time.deltaTime), Run, this, methodName);
            }
            Host.Schedule(Time.time + time, Run, this, methodName);
        }
        public void CancelInvoke() => Host.CancelScheduled(this, null);

        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction
    {
    }

    /// <summary>A running coroutine: a stack of enumerators and what the top one waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal object waitingOn;
        internal int yieldFrame;
        internal float resumeAt;
        internal bool done;
        internal IEnumerator Root;
        internal string MethodName;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    public partial class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed;

        internal void Complete()
        {
            isDone = true;
            progress = 1;
            completed?.Invoke(this);
        }
    }
}
