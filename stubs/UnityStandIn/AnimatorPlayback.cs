// Stand-in for the Animator's recorder playback mode (not Unity's code): nothing is recorded, so the animator is
// never in playback and stopping it leaves the state played as it is.
namespace UnityEngine
{
    public partial class Animator
    {
        public void StopPlayback()
        {
        }
    }
}
