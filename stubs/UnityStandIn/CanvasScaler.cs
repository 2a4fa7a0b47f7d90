// Stand-in for Unity's CanvasScaler (not Unity's code): it keeps its scaling settings; nothing is laid out.
namespace UnityEngine.UI
{
    public partial class CanvasScaler : UnityEngine.EventSystems.UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize }

        public ScaleMode uiScaleMode;
        public float matchWidthOrHeight;
    }
}
