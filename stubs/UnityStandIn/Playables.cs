// Stand-in for UnityEngine.Playables (not Unity's code): the scripts only import the namespace.
namespace UnityEngine.Playables
{
    public partial class PlayableDirector : Behaviour
    {
    }
}
