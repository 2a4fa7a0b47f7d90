// Stand-in for UnityEngine.Playables (not Unity's code): the scripts only import the namespace.
namespace UnityEngine.Playables
{
    /// <summary>Placeholder so that the import compiles.</summary>
    public class PlayableDirector : Behaviour
    {
    }
}
