/*
 * Mesh modifier for UI Text that reveals glyphs one at a time. A driver calls Init with the
 * character count, then calls OnCharProgress as speech advances, and each call adds at most one
 * progress entry. Update raises every entry toward 1 at Speed per second and marks the vertices
 * dirty. ModifyMesh then rebuilds the mesh: it passes vertices through ProcessVertexBeforeEffect,
 * and passes each revealed glyph's six vertices through ProcessVertexEffect. Subclasses override
 * these two hooks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TextEffects
{
	public class TextMeshEffectBase : BaseMeshEffect
	{
		[Range(0.01f, 100f)]
		public float Speed = 1f;
		protected List<UIVertex> vertices = new List<UIVertex>();
		protected List<float> charsProgress = new List<float>();
		protected bool isFinished;
		protected int charsCount;
		private bool fillInstantly;

		public virtual void Init(int textCharsCount)
		{
			charsCount = textCharsCount;
		}

		public virtual void ResetProgress()
		{
			vertices.Clear();
			charsProgress.Clear();
			charsCount = 0;
			isFinished = false;
			fillInstantly = false;
		}

		public override void ModifyMesh(VertexHelper vh)
		{
			if (!IsActive() || vh.currentVertCount == 0)
			{
				return;
			}

			// Vertices are re-read from the helper on every rebuild, so the hooks always start
			// from the unmodified glyph mesh.
			vh.GetUIVertexStream(vertices);

			for (int i = charsProgress.Count; i < vertices.Count; i++)
			{
				vertices[i] = ProcessVertexBeforeEffect(vertices[i]);
			}

			// Fill-instantly reveals every glyph at progress 1. For example, 60 vertices give 10
			// glyphs.
			int revealedCharsCount = fillInstantly ? vertices.Count / 6 : charsProgress.Count;

			for (int i = 0; i < revealedCharsCount; i++)
			{
				int verticesStartIndex = i * 6;
				float charProgress = fillInstantly ? 1 : charsProgress[i];

				for (int j = 0; j < 6; j++)
				{
					int currentVertIndex = verticesStartIndex + j;

					vertices[currentVertIndex] = ProcessVertexEffect(vertices[currentVertIndex], currentVertIndex, charProgress);
				}
			}

			vh.Clear();
			vh.AddUIVertexTriangleStream(vertices);
		}

		protected virtual UIVertex ProcessVertexBeforeEffect(UIVertex vertex)
		{
			return vertex;
		}

		protected virtual UIVertex ProcessVertexEffect(UIVertex vertex, int vertexIndex, float charProgress)
		{
			return vertex;
		}

		private void Update()
		{
			if (isFinished)
			{
				return;
			}

			for (int i = 0; i < charsProgress.Count; i++)
			{
				if(charsProgress[i] < 1)
				{
					// For example, Speed 2 at 60 frames per second adds about 0.033 per frame, so
					// a glyph completes in half a second; the check below clamps overshoot to 1.
					charsProgress[i] += Time.deltaTime * Speed;
				}

				if(charsProgress[i] > 1)
				{
					charsProgress[i] = 1;
				}
			}

			// Finishing needs every one of charsCount entries to exist and the last to reach 1;
			// after that Update no longer marks the mesh dirty.
			if (charsCount > 0 && charsProgress.Count == charsCount && charsProgress[charsCount - 1] >= 1)
			{
				isFinished = true;
			}

			if(graphic != null)
			{
				graphic.SetVerticesDirty();
			}
		}

		public void SetFillInstantly(bool fill)
		{
			fillInstantly = fill;
		}

		public void OnCharProgress(int charIndex)
		{
			// Adds a single entry per call even when charIndex is several ahead, and never more
			// than charsCount entries. For example, charIndex 5 with 3 entries adds only the
			// fourth.
			if (charsProgress.Count <= charIndex && charsProgress.Count < charsCount)
			{
				charsProgress.Add(0);
			}
		}
	}
}
