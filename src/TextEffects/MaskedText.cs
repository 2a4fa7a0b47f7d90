/*
 * Reveals text by writing each revealed glyph's progress into uv1.x next to its uv0.y, while
 * hidden glyphs get uv1 zero. Position and colour are left unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TextEffects
{
	public class MaskedText : TextMeshEffectBase
	{
		protected override void Awake()
		{
			Text text = GetComponent<Text>();
			var newtexture = text.font.material.mainTexture;

			if (text != null)
			{
				text.material.mainTexture = newtexture;
			}
		}

		protected override UIVertex ProcessVertexBeforeEffect(UIVertex vertex)
		{
			vertex.uv1 = Vector2.zero;

			return vertex;
		}

		protected override UIVertex ProcessVertexEffect(UIVertex vertex, int vertexIndex, float charProgress)
		{
			vertex.uv1 = new Vector2(charProgress, vertex.uv0.y);
			return vertex;
		}
	}
}
