// Stand-in for Unity's XR settings, system info, touch and gyroscope input, PlayerPrefsX (a community script) and
// the TMPro namespace that the scripts only import (not their code). The host sets the device state.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
    }

    public partial class Gyroscope
    {
        public bool enabled { get; set; }
        public Quaternion attitude { get; set; } = Quaternion.identity;
        public Vector3 rotationRate { get; set; }
    }

    public static partial class Input
    {
        static readonly List<Touch> touches = new List<Touch>();
        static readonly List<Touch> pendingTouches = new List<Touch>();
        public static Gyroscope gyro { get; } = new Gyroscope();
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];

        /// <summary>The host puts a touch on the screen; scripts see it during the next frame only.</summary>
        public static void AddTouch(Touch touch) => pendingTouches.Add(touch);

        static partial void ClearDevices()
        {
            touches.Clear();
            pendingTouches.Clear();
            gyro.attitude = Quaternion.identity;
            gyro.rotationRate = Vector3.zero;
            gyro.enabled = false;
            SystemInfo.supportsGyroscope = false;
            XR.XRSettings.enabled = false;
            XR.XRSettings.Clear();
        }

        static partial void BeginFrameExtra()
        {
            touches.Clear();
            touches.AddRange(pendingTouches);
            pendingTouches.Clear();
        }
    }

    public static partial class SystemInfo
    {
        public static bool supportsGyroscope { get; set; }
    }
}

namespace UnityEngine.XR
{
    public static partial class XRSettings
    {
        public static bool enabled { get; set; }
        public static float eyeTextureResolutionScale { get; set; } = 1;
        public static string loadedDeviceName { get; private set; } = "";

        /// <summary>Takes effect at once (Unity waits for the next frame).</summary>
        public static void LoadDeviceByName(string deviceName) => loadedDeviceName = deviceName;

        internal static void Clear() => loadedDeviceName = "";
    }
}

/// <summary>Stand-in for the PlayerPrefsX community script: booleans kept as ints in PlayerPrefs.</summary>
public static class PlayerPrefsX
{
    public static void SetBool(string name, bool value) => UnityEngine.PlayerPrefs.SetInt(name, value ? 1 : 0);
    public static bool GetBool(string name) => UnityEngine.PlayerPrefs.GetInt(name) == 1;
}

namespace TMPro
{
    /// <summary>Placeholder: the scripts only import TMPro.</summary>
    public class TextMeshProUGUI : UnityEngine.UI.Text
    {
    }
}
