// Stand-in for Unity's renderers and particle systems (not Unity's code): nothing is drawn; they keep their state.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        Material[] mats = { new Material((Shader)null) };

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public Material material { get => mats[0]; set => mats[0] = value; }
        public Material sharedMaterial { get => mats[0]; set => mats[0] = value; }
        public Material[] materials { get => mats; set => mats = value; }
        public Material[] sharedMaterials { get => mats; set => mats = value; }
        public bool isVisible => m_Enabled && gameObject.activeInHierarchy;
    }

    public partial class MeshRenderer : Renderer { }
    public partial class SkinnedMeshRenderer : Renderer { }

    public partial class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public partial class LineRenderer : Renderer
    {
        readonly List<Vector3> points = new List<Vector3>();
        public float startWidth = 1, endWidth = 1;
        public bool useWorldSpace = true;
        public Color startColor = Color.white, endColor = Color.white;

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
        public Vector3 GetPosition(int index) => points[index];
        public void SetPositions(Vector3[] positions) { points.Clear(); points.AddRange(positions); }
    }

    public partial class ParticleSystem : Component
    {
        bool playing;
        public bool isPlaying => playing;
        public bool isStopped => !playing;
        public void Play() => playing = true;
        public void Play(bool withChildren) => playing = true;
        public void Stop() => playing = false;
        public void Stop(bool withChildren) => playing = false;
        public void Pause() => playing = false;
        public void Clear() { }
        public void Emit(int count) { }
    }
}
