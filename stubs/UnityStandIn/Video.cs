// Stand-in for UnityEngine.Video (not Unity's code): the VideoPlayer component, kept as a playback time only; the
// scripts play through the UMP stand-in.
namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        /// <summary>Seconds from the start.</summary>
        public double time { get; set; }
    }
}
