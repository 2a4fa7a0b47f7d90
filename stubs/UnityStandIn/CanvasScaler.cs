// Stand-in for Unity's CanvasScaler (not Unity's code): it keeps its scaling settings; nothing is laid out.
namespace UnityEngine.UI
{
    public partial class CanvasScaler : UnityEngine.EventSystems.UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }

        public ScaleMode uiScaleMode;
        public Vector2 referenceResolution = new Vector2(800, 600);
        public float matchWidthOrHeight;
        public float scaleFactor = 1;
    }
}
