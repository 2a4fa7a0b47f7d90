// Stand-in for Unity's post-processing package (UnityEngine.Rendering.PostProcessing; not its code): nothing is drawn,
// the layer and volume keep their switches.
namespace UnityEngine.Rendering.PostProcessing
{
    public partial class PostProcessLayer : MonoBehaviour
    {
    }

    public partial class PostProcessVolume : MonoBehaviour
    {
    }
}
