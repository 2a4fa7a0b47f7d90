// Stand-in for UnityEngine.SceneManagement (not Unity's code). Scenes are not written: loading a scene by name makes
// it the loaded and active scene and runs the host's builder for it (Host.Scenes), at the end of the frame as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene : IEquatable<Scene>
    {
        internal int handle;
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool isLoaded { get { int h = handle; return SceneManager.loaded.Any(s => s.handle == h); } }
        public GameObject[] GetRootGameObjects() { int h = handle; return Host.AllObjects().Where(g => g.transform.parent == null && g.sceneOf.handle == h).ToArray(); }

        internal static readonly Scene DontDestroy = new Scene { handle = -1, name = "DontDestroyOnLoad", buildIndex = -1 };

        public bool Equals(Scene other) => handle == other.handle;
        public override bool Equals(object o) => o is Scene s && Equals(s);
        public override int GetHashCode() => handle;
        public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;
        public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;
    }

    public static class SceneManager
    {
        internal static readonly List<Scene> loaded = new List<Scene>();
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> pending = new List<(string, LoadSceneMode, AsyncOperation)>();
        static readonly List<(Scene scene, AsyncOperation op)> pendingUnloads = new List<(Scene, AsyncOperation)>();
        static Scene active;
        static int nextHandle = 1;

        /// <summary>Scene names by build index, for loading by number.</summary>
        public static readonly List<string> BuildScenes = new List<string>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        static SceneManager()
        {
            Host.Resetting += () =>
            {
                loaded.Clear();
                pending.Clear();
                pendingUnloads.Clear();
                sceneLoaded = null;
                sceneUnloaded = null;
                activeSceneChanged = null;
                active = NewScene("Main");
                loaded.Add(active);
            };
            active = NewScene("Main");
            loaded.Add(active);
        }

        static Scene NewScene(string name) => new Scene { handle = nextHandle++, name = name, buildIndex = BuildScenes.IndexOf(name) };

        public static int sceneCount => loaded.Count;
        public static Scene GetActiveScene() => active;
        public static Scene GetSceneAt(int index) => loaded[index];
        public static Scene GetSceneByName(string name) => loaded.FirstOrDefault(s => s.name == name);
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            Scene old = active;
            active = scene;
            activeSceneChanged?.Invoke(old, scene);
            return true;
        }

        public static void LoadScene(string name) => LoadScene(name, LoadSceneMode.Single);
        public static void LoadScene(string name, LoadSceneMode mode) => pending.Add((name, mode, null));

        public static AsyncOperation LoadSceneAsync(string name) => LoadSceneAsync(name, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            pending.Add((name, mode, op));
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string name) => UnloadSceneAsync(GetSceneByName(name));
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (loaded.Count(s => !pendingUnloads.Any(p => p.scene == s)) <= 1)
            {
                Debug.LogWarning("Unloading the last loaded scene " + scene.name + " is not supported");
                return null;
            }
            var op = new AsyncOperation();
            pendingUnloads.Add((scene, op));
            return op;
        }

        /// <summary>Runs the loads and unloads asked for during the frame.</summary>
        internal static void ProcessPending()
        {
            foreach (var (scene, op) in pendingUnloads.ToList())
            {
                pendingUnloads.Remove((scene, op));
                Unload(scene);
                op.Complete();
            }
            foreach (var (name, mode, op) in pending.ToList())
            {
                if (op != null && !op.allowSceneActivation)
                {
                    op.progress = 0.9f;
                    continue;
                }
                pending.Remove((name, mode, op));
                Load(name, mode);
                op?.Complete();
            }
        }

        static void Unload(Scene scene)
        {
            if (!scene.isLoaded) return;
            foreach (GameObject root in scene.GetRootGameObjects()) Object.DestroyNow(root);
            loaded.RemoveAll(s => s.handle == scene.handle);
            sceneUnloaded?.Invoke(scene);
            if (active == scene && loaded.Count > 0) SetActiveScene(loaded[0]);
        }

        static void Load(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (Scene s in loaded.ToList()) Unload(s);
            }
            Scene scene = NewScene(name);
            loaded.Add(scene);
            if (mode == LoadSceneMode.Single) SetActiveScene(scene);
            // A name with no builder still loads as an empty scene, and a name missing from
            // BuildScenes gets build index -1; Unity refuses to load a scene that is not in the
            // build settings.
            Host.Scenes.TryGetValue(name, out Action build);
            Scene previous = active;
            active = scene;
            Host.Build(() => build?.Invoke());
            active = mode == LoadSceneMode.Single ? scene : previous;
            sceneLoaded?.Invoke(scene, mode);
        }
    }
}
