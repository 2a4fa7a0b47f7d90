// Stand-in for Unity's Input (not Unity's code): the host's pointer, key and touch state, frame by frame.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only three keys exist here; Unity's KeyCode covers every key, with these same values for
    /// these three.
    /// </summary>
    public enum KeyCode { Backspace = 8, Escape = 27, Delete = 127 }

    public static partial class Input
    {
        static readonly bool[] buttons = new bool[3], down = new bool[3], up = new bool[3];
        static readonly bool[] pendingDown = new bool[3], pendingUp = new bool[3];
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pendingKeysDown = new HashSet<KeyCode>();

        /// <summary>
        /// Settable here so the host can place the pointer, unlike Unity's read-only
        /// Input.mousePosition.
        /// </summary>
        public static Vector3 mousePosition { get; set; }
        public static bool GetMouseButton(int b) => buttons[b];
        public static bool GetMouseButtonDown(int b) => down[b];
        public static bool GetMouseButtonUp(int b) => up[b];
        public static bool GetKey(KeyCode k) => keys.Contains(k);
        public static bool GetKeyDown(KeyCode k) => keysDown.Contains(k);

        /// <summary>The host presses or releases a mouse button; scripts see it during the next frame.</summary>
        public static void SetMouseButton(int b, bool pressed)
        {
            if (pressed && !buttons[b]) pendingDown[b] = true;
            if (!pressed && buttons[b]) pendingUp[b] = true;
            buttons[b] = pressed;
        }

        public static void SetKey(KeyCode k, bool pressed)
        {
            if (pressed && keys.Add(k)) pendingKeysDown.Add(k);
            if (!pressed) keys.Remove(k);
        }

        internal static void BeginFrame()
        {
            for (int i = 0; i < 3; i++)
            {
                down[i] = pendingDown[i];
                up[i] = pendingUp[i];
                pendingDown[i] = pendingUp[i] = false;
            }
            keysDown.Clear();
            keysDown.UnionWith(pendingKeysDown);
            pendingKeysDown.Clear();
            BeginFrameExtra();
        }

        static partial void BeginFrameExtra();
        static partial void ClearDevices();

        internal static void Clear()
        {
            for (int i = 0; i < 3; i++) buttons[i] = down[i] = up[i] = pendingDown[i] = pendingUp[i] = false;
            keys.Clear();
            keysDown.Clear();
            pendingKeysDown.Clear();
            mousePosition = Vector3.zero;
            ClearDevices();
        }
    }

    public static partial class Physics
    {
        internal static void Step() => StepBodies();
        static partial void StepBodies();
    }
}
