// Stand-in for Unity's Time, Debug, Application, attributes, ScriptableObject and plain assets (not Unity's code).
using System;
using System.IO;

namespace UnityEngine
{
    public static partial class Time
    {
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Every frame counts as Host.FrameTime seconds here, unlike Unity, where deltaTime follows
        /// the measured length of the last frame.
        /// </summary>
        public static float deltaTime => Host.FrameTime * timeScale;
        public static float unscaledDeltaTime => Host.FrameTime;
        public static float fixedDeltaTime { get; set; } = Host.FrameTime;
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; private set; }

        internal static void Tick(float dt)
        {
            time += dt * timeScale;
            unscaledTime += dt;
            frameCount++;
        }

        internal static void ResetClock()
        {
            time = unscaledTime = 0;
            frameCount = 0;
            timeScale = 1;
        }
    }

    public static partial class Debug
    {
        static void Write(string kind, object message) => Host.Log?.WriteLine(kind + message);
        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("warning: ", message);
        public static void LogError(object message) => Write("error: ", message);
        public static void LogException(Exception exception) => Write("exception: ", exception);
    }

    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static partial class Application
    {
        static string persistent;

        /// <summary>The data root: the Data folder beside the program (src/Data is copied there).</summary>
        public static string dataPath => Path.Combine(AppContext.BaseDirectory, "Data");
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
        public static string persistentDataPath => persistent;
        /// <summary>
        /// This is settable and has a fixed default, unlike Unity, where platform is read-only and
        /// reports the device the player runs on.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static bool isMobilePlatform => platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;
        public static int targetFrameRate { get; set; } = -1;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>Set by Quit, for the host to see.</summary>
        public static bool quitRequested { get; private set; }
        /// <summary>
        /// Quit only sets the flag, and nothing shuts down, unlike Unity's player, which quits.
        /// </summary>
        public static void Quit() => quitRequested = true;

        internal static void SetPersistentDataPath(string path)
        {
            persistent = path;
            Directory.CreateDirectory(path);
            quitRequested = false;
        }
    }

    public static partial class Host
    {
        /// <summary>Points persistentDataPath at a folder of the host's choosing; PlayerPrefs follow it.</summary>
        public static void SetPersistentDataPath(string path)
        {
            Application.SetPersistentDataPath(path);
            PlayerPrefs.Reload();
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    /// <summary>
    /// The bounds are dropped, unlike Unity's RangeAttribute, which keeps them in its min and max
    /// fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute() { } }
    [AttributeUsage(AttributeTargets.Field)] public class MultilineAttribute : Attribute { public MultilineAttribute() { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type a) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } }

    public partial class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            // This method calls neither Awake nor OnEnable, unlike Unity, which calls them when
            // CreateInstance makes the object.
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = type.Name;
            return so;
        }
    }

    public partial class Texture : Object
    {
        public virtual int width { get; set; } = 1;
        public virtual int height { get; set; } = 1;
    }

    public partial class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public partial class Sprite : Object
    {
    }

    public partial class Material : Object
    {
        public Color color { get; set; } = Color.white;
        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }
        public Material(Shader shader) { this.shader = shader; }
    }

    public partial class Shader : Object
    {
    }

    public partial class TextAsset : Object
    {
        readonly string content;
        public TextAsset() : this("") { }
        public TextAsset(string text) { content = text; }
        public string text => content;
    }

    public partial class Font : Object
    {
    }
}
