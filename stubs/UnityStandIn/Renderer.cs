// Stand-in for Unity's renderers and particle systems (not Unity's code): nothing is drawn; they keep their state.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        Material[] mats = { new Material((Shader)null) };

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        /// <summary>
        /// The getter returns the stored material itself, unlike Unity, which gives the renderer
        /// its own copy on first access.
        /// </summary>
        public Material material { get => mats[0]; set => mats[0] = value; }
        public Material[] materials { get => mats; set => mats = value; }
    }

    public partial class MeshRenderer : Renderer { }
    public partial class SkinnedMeshRenderer : Renderer { }

    public partial class LineRenderer : Renderer
    {
        readonly List<Vector3> points = new List<Vector3>();

        public int positionCount
        {
            get => points.Count;
            set
            {
                while (points.Count < value) points.Add(Vector3.zero);
                if (points.Count > value) points.RemoveRange(value, points.Count - value);
            }
        }

        public void SetPosition(int index, Vector3 position) => points[index] = position;
    }

    public partial class ParticleSystem : Component
    {
        bool playing;
        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Play(bool withChildren) => playing = true;
        public void Stop() => playing = false;
        public void Stop(bool withChildren) => playing = false;
        public void Pause() => playing = false;
    }
}
