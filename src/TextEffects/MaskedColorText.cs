/*
 * Reveals text glyph by glyph, giving each glyph its own random light colour. Unrevealed vertices
 * are transparent. Revealed ones take their glyph's colour and write (progress, uv0.y) into uv1.
 * Colours are rolled again after every ResetProgress.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TextEffects
{
	public class MaskedColorText : TextMeshEffectBase
	{
		public bool UseMask = true;

		private readonly Color32 transparentColor = new Color32(0, 0, 0, 0);

		private List<Color32> verticesColor = new List<Color32>();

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

			verticesColor.Clear();
		}

		protected override UIVertex ProcessVertexBeforeEffect(UIVertex vertex)
		{
			// Colours are built once per reset, one per six-vertex glyph. Random.Range with ints
			// excludes the maximum, so each channel falls in 100..254.
			if (verticesColor.Count == 0)
			{				
				for (int i = 0; i < vertices.Count; i += 6)
				{
					byte r = (byte)Random.Range(100, 255);
					byte g = (byte)Random.Range(100, 255);
					byte b = (byte)Random.Range(100, 255);
					byte a = 255;

					Color32 color = new Color32(r, g, b, a);

					for (int j = 0; j < 6; j++)
					{
						verticesColor.Add(color);
					}
				}
			}

			vertex.color = transparentColor;

			return vertex;
		}

		protected override UIVertex ProcessVertexEffect(UIVertex vertex, int vertexIndex, float charProgress)
		{
			vertex.color = verticesColor[vertexIndex];

			// With UseMask off, a revealed glyph gets progress 1 at once rather than its gradual
			// value.
			float progress = UseMask ? charProgress : 1;

			vertex.uv1 = new Vector2(progress, vertex.uv0.y);

			return vertex;
		}
	}
}
