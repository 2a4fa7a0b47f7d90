/*
 * Reveals glyphs by growing them from ScaleRatio of their size to full size about their own
 * centre, while also unmasking them through uv1. The first before-effect call after a reset caches
 * every vertex's start position and each glyph's centre. It also records the colour of the vertex
 * being processed, and every revealed glyph uses that colour.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TextEffects
{
	public class MaskedZoomText : TextMeshEffectBase
	{
		public float ScaleRatio = 0.95f;
		public bool UseMask = true;

		private readonly Color32 transparentColor = new Color32(0, 0, 0, 0);

		private List<Vector3> verticesCenter = new List<Vector3>();
		private List<Vector3> verticesStart = new List<Vector3>();

		private Color32 startColor;

		protected override void Awake()
		{
			Text text = GetComponent<Text>();
			var newtexture = text.font.material.mainTexture;

			if (text != null)
			{
				text.material.mainTexture = newtexture;
			}
		}

		public override void ResetProgress()
		{
			base.ResetProgress();

			verticesCenter.Clear();
			verticesStart.Clear();
		}

		protected override UIVertex ProcessVertexBeforeEffect(UIVertex vertex)
		{
			// The caches fill once per reset, so positions stay those of the first mesh seen until
			// ResetProgress clears them. Each glyph is six vertices, and its centre is their mean.
			if (verticesCenter.Count == 0)
			{
				// Taken from whichever vertex is processed first; every revealed glyph is drawn in
				// this one colour.
				startColor = vertex.color;

				for (int i = 0; i < vertices.Count; i += 6)
				{
					Vector3 center = Vector3.zero;

					for (int j = 0; j < 6; j++)
					{
						Vector3 position = vertices[i + j].position;
						center += position;
						verticesStart.Add(position);
					}

					center /= 6f;

					verticesCenter.Add(center);
				}
			}

			vertex.color = transparentColor;
			vertex.uv1 = Vector2.zero;

			return vertex;
		}

		protected override UIVertex ProcessVertexEffect(UIVertex vertex, int vertexIndex, float charProgress)
		{
			// Dividing by 6 maps a vertex to its glyph; for example, vertex 13 belongs to glyph 2.
			var center = verticesCenter[vertexIndex / 6];
			// Scales each vertex about the centre by ScaleRatio + charProgress * (1 - ScaleRatio); e.g.
			// ScaleRatio 0.95 at progress 0 gives 95% of the size, at 1 the full size.
			vertex.position = center + (verticesStart[vertexIndex] - center) * (ScaleRatio + charProgress * (1 - ScaleRatio));
			vertex.color = startColor;

			float progress = UseMask ? charProgress : 1;

			vertex.uv1 = new Vector2(progress, vertex.uv0.y);

			return vertex;
		}
	}
}
