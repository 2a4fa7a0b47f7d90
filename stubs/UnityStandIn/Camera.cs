// Stand-in for Unity's Camera (not Unity's code): orthographic by default, screen and world the same plane, one unit a
// pixel; a perspective one (orthographic false) sees through its field of view (CameraPerspective.cs).
namespace UnityEngine
{
    public partial class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public bool orthographic = true;
        public float nearClipPlane = 0.3f;

        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go != null ? go.GetComponent<Camera>() : Object.FindObjectOfType<Camera>();
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 p) => !orthographic ? PerspectiveScreenPoint(p) : new Vector3(p.x, p.y, p.z - transform.position.z);
        public Ray ScreenPointToRay(Vector3 p) => !orthographic ? PerspectiveRay(p) : new Ray(new Vector3(p.x, p.y, transform.position.z), Vector3.forward);

        /// <summary>A ray from the camera through the viewport point, along the camera's facing.</summary>
        public Ray ViewportPointToRay(Vector3 p) => new Ray(transform.position, transform.rotation * new Vector3(p.x - 0.5f, p.y - 0.5f, 1));
    }

    public static partial class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    /// <summary>No immediate-mode GUI is drawn: OnGUI is not called.</summary>
    public static class GUILayout
    {
        public static void Label(string text) { }
    }
}
