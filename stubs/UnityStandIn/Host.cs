// The host's part of the engine stand-in, not Unity's API: the frame loop, lifecycle calls, scene building and
// the clock. Tests and the example drive the scripts through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Host
    {
        /// <summary>Seconds that one frame moves the clock.</summary>
        public const float FrameTime = 0.02f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Scheduled> scheduled = new List<Scheduled>();
        static int loading;
        static string ownTempFolder;

        /// <summary>Exceptions thrown by the scripts' callbacks; Unity logs them and goes on, and so does this.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>Scene builders by scene name: SceneManager calls them to add a loaded scene's objects.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

        /// <summary>Where Debug writes; null keeps it quiet.</summary>
        public static TextWriter Log = Console.Error;

        /// <summary>Other parts of the stand-in clear their state here.</summary>
        internal static event Action Resetting;

        class Scheduled
        {
            public float at;
            public Action action;
            public object owner;
            public string tag;
        }

        /// <summary>Starts from a clean engine: no objects, time zero, a fresh persistentDataPath.</summary>
        public static void Reset(string persistentDataPath = null)
        {
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component c in go.components) c.destroyed = true;
                go.destroyed = true;
            }
            objects.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            scheduled.Clear();
            Errors.Clear();
            Scenes.Clear();
            loading = 0;
            pointer = null;
            entered.Clear();
            PointerOver = null;
            Time.ResetClock();
            Input.Clear();
            DG.Tweening.DOTween.KillAll();
            // Each reset seeds Random with 0, so runs repeat, unlike Unity, whose generator starts
            // from a different seed on each launch.
            Random.InitState(0);
            if (ownTempFolder != null && Directory.Exists(ownTempFolder)) Directory.Delete(ownTempFolder, true);
            ownTempFolder = persistentDataPath == null ? Path.Combine(Path.GetTempPath(), "unity-standin-" + Guid.NewGuid().ToString("N")) : null;
            Application.SetPersistentDataPath(persistentDataPath ?? ownTempFolder);
            PlayerPrefs.Reload();
            Resetting?.Invoke();
        }

        /// <summary>Builds objects as a scene holds them: no Awake or OnEnable runs until the build is done.</summary>
        public static void Build(Action build)
        {
            loading++;
            try
            {
                build();
            }
            finally
            {
                loading--;
            }
            if (loading == 0) AwakenAll();
        }

        /// <summary>A prefab asset: a GameObject that is not in the scene; Instantiate makes live copies of it.</summary>
        public static GameObject Prefab(string name, params Type[] types)
        {
            var go = new GameObject(name);
            go.isPrefabAsset = true;
            go.sceneOf = default;
            foreach (Type t in types) go.AddComponent(t);
            return go;
        }

        public static void Frame(int count = 1)
        {
            for (int i = 0; i < count; i++) OneFrame();
        }

        /// <summary>Runs frames until the clock has moved by the given seconds.</summary>
        public static void Advance(float seconds)
        {
            float end = Time.time + seconds - FrameTime / 2;
            do OneFrame(); while (Time.time < end);
        }

        /// <summary>Runs frames until the condition holds; false when maxSeconds pass first.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds = 30)
        {
            float end = Time.time + maxSeconds;
            while (!condition())
            {
                if (Time.time > end) return false;
                OneFrame();
            }
            return true;
        }

        static void OneFrame()
        {
            Input.BeginFrame();
            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                if (!mb.started && mb.awoken && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    Call(mb, "Start", null);
                }
            }
            RunScheduled();
            // FixedUpdate and the physics step run exactly once per frame here, unlike Unity,
            // which runs them as many times as whole fixed steps fit in the elapsed time.
            CallAll("FixedUpdate");
            Physics.Step();
            StepCoroutines(c => c.waitingOn is WaitForFixedUpdate);
            CallAll("Update");
            StepCoroutines(c => !(c.waitingOn is WaitForEndOfFrame) && !(c.waitingOn is WaitForFixedUpdate));
            CallAll("LateUpdate");
            // The canvases' layout, as Unity's before it renders: after LateUpdate, before the end of the frame.
            foreach (UI.GridLayoutGroup g in LiveBehaviours().OfType<UI.GridLayoutGroup>().Where(g => g.enabled)) g.SetLayout();
            StepCoroutines(c => c.waitingOn is WaitForEndOfFrame);
            FlushDestroyed();
            SceneManagement.SceneManager.ProcessPending();
            Time.Tick(FrameTime);
        }

        static IEnumerable<MonoBehaviour> LiveBehaviours()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour mb && !mb.destroyed) yield return mb;
                }
            }
        }

        static void CallAll(string method)
        {
            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                if (mb.started && mb.isActiveAndEnabled) Call(mb, method, null);
            }
        }

        internal static IEnumerable<GameObject> AllObjects() => objects.Where(g => !g.destroyed);
        internal static void Register(GameObject go) => objects.Add(go);
        internal static void Unregister(GameObject go) => objects.Remove(go);
        internal static int RootIndex(Transform t) => objects.Where(g => g.transform.parent == null).ToList().IndexOf(t.gameObject);

        internal static void QueueDestroy(Object obj) => destroyQueue.Add(obj);

        static void FlushDestroyed()
        {
            Object[] queue = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (Object o in queue) Object.DestroyNow(o);
        }

        // ---- lifecycle ----

        static void AwakenAll()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && go.activeInHierarchy) Activate(go, onlyNew: true);
            }
        }

        /// <summary>Awake (once) and OnEnable for the behaviours of an object that became active.</summary>
        internal static void Activate(GameObject root, bool onlyNew = false)
        {
            if (loading > 0) return;
            foreach (Transform t in root.transform.SelfAndDescendants(false).ToList())
            {
                foreach (Component c in t.gameObject.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.destroyed || !t.gameObject.activeInHierarchy) continue;
                    if (!mb.awoken)
                    {
                        mb.awoken = true;
                        Call(mb, "Awake", null);
                        if (mb.enabled && t.gameObject.activeInHierarchy) Call(mb, "OnEnable", null);
                    }
                    else if (mb.enabled && !onlyNew)
                    {
                        Call(mb, "OnEnable", null);
                    }
                }
            }
        }

        /// <summary>OnDisable for the behaviours of an object that became inactive; its coroutines stop.</summary>
        internal static void Deactivate(GameObject root, bool destroying = false)
        {
            foreach (GameObject go in WasActive(root).ToList())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb)) continue;
                    EndCoroutines(co => co.owner == mb);
                    if (mb.awoken && mb.enabled) Call(mb, "OnDisable", null);
                }
            }
        }

        static IEnumerable<GameObject> WasActive(GameObject go)
        {
            yield return go;
            foreach (Transform c in go.transform.Children().ToList())
            {
                if (!c.gameObject.activeSelf) continue;
                foreach (GameObject g in WasActive(c.gameObject)) yield return g;
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (loading > 0 || !(c is MonoBehaviour mb) || !c.gameObject.activeInHierarchy) return;
            mb.awoken = true;
            Call(mb, "Awake", null);
            if (mb.enabled && c.gameObject.activeInHierarchy) Call(mb, "OnEnable", null);
        }

        internal static void ComponentRemoved(Component c)
        {
            if (!(c is MonoBehaviour mb) || !mb.awoken) return;
            if (mb.isActiveAndEnabled) Call(mb, "OnDisable", null);
            EndCoroutines(co => co.owner == mb);
            CancelScheduled(mb, null);
            Call(mb, "OnDestroy", null);
        }

        // ---- reflection calls ----

        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

        static MethodInfo[] Methods(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out MethodInfo[] found)) return found;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && !list.Any(o => o.GetBaseDefinition() == m.GetBaseDefinition() && o.GetParameters().Length == m.GetParameters().Length))
                    {
                        list.Add(m);
                    }
                }
                if (list.Count > 0) break;
            }
            return methodCache[(type, name)] = list.ToArray();
        }

        /// <summary>Calls a method by name as Unity's messages do; a returned IEnumerator starts as a coroutine.</summary>
        public static bool Call(MonoBehaviour target, string name, object value)
        {
            object result = Invoke(target, name, value, out bool found);
            if (result is IEnumerator e) StartCoroutine(target, e);
            return found;
        }

        internal static object Invoke(MonoBehaviour target, string name, object value, out bool found)
        {
            MethodInfo[] methods = Methods(target.GetType(), name);
            MethodInfo m = methods.FirstOrDefault(x => x.GetParameters().Length == 1 && (value == null || x.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
                ?? methods.FirstOrDefault(x => x.GetParameters().Length == 0);
            if (value == null && m != null && m.GetParameters().Length == 1 && methods.Any(x => x.GetParameters().Length == 0))
            {
                m = methods.First(x => x.GetParameters().Length == 0);
            }
            found = m != null;
            if (m == null) return null;
            try
            {
                object[] args = m.GetParameters().Length == 0 ? Array.Empty<object>() : new[] { value };
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException ex)
            {
                Report(ex.InnerException);
                return null;
            }
        }

        internal static void Report(Exception ex)
        {
            Errors.Add(ex);
            Debug.LogException(ex);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            var co = new Coroutine { owner = owner, Root = routine, MethodName = routine.GetType().Name.Split('>')[0].TrimStart('<') };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which) => EndCoroutines(c => c.owner == owner && which(c));

        /// <summary>Ends coroutines: they are done, so a coroutine waiting on one goes on.</summary>
        static void EndCoroutines(Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in coroutines.Where(which).ToList())
            {
                co.done = true;
                coroutines.Remove(co);
            }
        }

        static void StepCoroutines(Func<Coroutine, bool> phase)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || !phase(co) || !Ready(co)) continue;
                if (co.owner == null || !co.owner.gameObject.activeInHierarchy)
                {
                    EndCoroutines(c => c == co);
                    continue;
                }
                Step(co);
            }
        }

        static bool Ready(Coroutine co)
        {
            switch (co.waitingOn)
            {
                case WaitForSeconds _: return Time.time >= co.resumeAt - 1e-4f;
                case CustomYieldInstruction c: return !c.keepWaiting;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                case WaitForEndOfFrame _: return true;
                default: return Time.frameCount > co.yieldFrame;
            }
        }

        static void Step(Coroutine co)
        {
            while (co.stack.Count > 0 && !co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception ex)
                {
                    Report(ex);
                    more = false;
                    co.stack.Clear();
                    break;
                }
                if (!more)
                {
                    co.stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction))
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitingOn = current;
                co.yieldFrame = Time.frameCount;
                if (current is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
            co.done = true;
            coroutines.Remove(co);
        }

        // ---- Invoke and delayed calls ----

        internal static void Schedule(float at, Action action, object owner = null, string tag = null)
        {
            scheduled.Add(new Scheduled { at = at, action = action, owner = owner, tag = tag });
        }

        internal static void CancelScheduled(object owner, string tag) => scheduled.RemoveAll(s => s.owner == owner && (tag == null || s.tag == tag));

        static void RunScheduled()
        {
            foreach (Scheduled s in scheduled.Where(s => s.at <= Time.time + 1e-4f).OrderBy(s => s.at).ToList())
            {
                if (!scheduled.Remove(s)) continue;
                if (s.owner is MonoBehaviour mb && (mb.destroyed || !mb.gameObject.activeInHierarchy)) continue;
                try
                {
                    s.action();
                }
                catch (Exception ex)
                {
                    Report(ex);
                }
            }
        }
    }

    public sealed partial class GameObject
    {
        internal bool isPrefabAsset;
    }
}
