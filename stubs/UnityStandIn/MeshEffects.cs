// Stand-in for Unity UI's mesh modifiers (not Unity's code): BaseMeshEffect, VertexHelper and UIVertex, and a font's
// material. Nothing is drawn: Host.Mesh builds a graphic's mesh when the host looks at it, as the canvas would before
// drawing, and passes it through the mesh effects on the graphic's object. A text's mesh is one quad a character.
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public partial class Font
    {
        public Material material { get; set; } = new Material((Shader)null);
    }

    public static partial class Host
    {
        /// <summary>The graphic's mesh as drawn, after its mesh effects: a triangle stream, six vertices a quad.</summary>
        public static List<UIVertex> Mesh(Graphic graphic)
        {
            var vh = new VertexHelper();
            Rect r = graphic.rectTransform != null ? graphic.rectTransform.rect : new Rect(0, 0, 0, 0);
            if (graphic is Text text)
            {
                float w = Text.CharWidth(text.fontSize), h = text.fontSize;
                int line = 0, column = 0;
                foreach (char c in text.text)
                {
                    vh.AddQuad(new Vector3(column * w, -line * h - h, 0), w, h, graphic.color);
                    column++;
                    if (c == '\n')
                    {
                        line++;
                        column = 0;
                    }
                }
            }
            else
            {
                vh.AddQuad(new Vector3(r.x, r.y, 0), r.width, r.height, graphic.color);
            }
            foreach (BaseMeshEffect effect in graphic.GetComponents<BaseMeshEffect>())
            {
                try
                {
                    effect.ModifyMesh(vh);
                }
                catch (System.Exception ex)
                {
                    Report(ex);
                }
            }
            var stream = new List<UIVertex>();
            vh.GetUIVertexStream(stream);
            return stream;
        }
    }
}

namespace UnityEngine.UI
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
        public Vector2 uv0;
        public Vector2 uv1;
    }

    /// <summary>Vertices and the triangles over them.</summary>
    public class VertexHelper
    {
        readonly List<UIVertex> verts = new List<UIVertex>();
        readonly List<int> indices = new List<int>();

        public int currentVertCount => verts.Count;

        public void Clear()
        {
            verts.Clear();
            indices.Clear();
        }

        /// <summary>Three vertices a triangle, in triangle order.</summary>
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int i in indices) stream.Add(verts[i]);
        }

        public void AddUIVertexTriangleStream(List<UIVertex> stream)
        {
            foreach (UIVertex v in stream)
            {
                indices.Add(verts.Count);
                verts.Add(v);
            }
        }

        internal void AddQuad(Vector3 min, float width, float height, Color32 color)
        {
            int start = verts.Count;
            verts.Add(new UIVertex { position = min, color = color, uv0 = new Vector2(0, 0) });
            verts.Add(new UIVertex { position = min + new Vector3(0, height, 0), color = color, uv0 = new Vector2(0, 1) });
            verts.Add(new UIVertex { position = min + new Vector3(width, height, 0), color = color, uv0 = new Vector2(1, 1) });
            verts.Add(new UIVertex { position = min + new Vector3(width, 0, 0), color = color, uv0 = new Vector2(1, 0) });
            indices.AddRange(new[] { start, start + 1, start + 2, start + 2, start + 3, start });
        }
    }

    /// <summary>A component that changes the mesh of the graphic on its object.</summary>
    public abstract class BaseMeshEffect : UIBehaviour
    {
        protected Graphic graphic => GetComponent<Graphic>();

        protected virtual void Awake()
        {
        }

        public abstract void ModifyMesh(VertexHelper vh);
    }
}
