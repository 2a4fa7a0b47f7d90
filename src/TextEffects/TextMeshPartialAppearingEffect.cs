/*
 * Driver that splits the phrase into parts, each ending just after a separator, and shows only the
 * current part. Init splits the text and loads part 0 into the vertex effect. OnTimingMoving
 * locates the spoken index in the whole phrase. When that index leaves the current part, it moves
 * to the next part, resets the effect and shows the new text. It then reports the index relative
 * to the part's start.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TextEffects
{
	public class TextMeshPartialAppearingEffect : TextMeshEffect
	{
		public string[] Separators = new string[] { "." };
		public string Trim = " ";
		public bool FillInstantly;
		private List<TextPart> TextParts = new List<TextPart>();
		private int currentTextPartsIndex;

		private TextPart CurrentPart
		{
			get
			{
				return TextParts[currentTextPartsIndex];
			}
		}

		public override void Init(TextSynchronizer textSynchronizer)
		{
			base.Init(textSynchronizer);

			if (TextEffect == null)
			{
				Debug.LogWarning("Can't find TextEffect!");
				return;
			}

			DivideTextForParts();

			// With no parts, the effect is left without text or a character count.
			if(TextParts.Count > 0)
			{
				TextEffect.ResetProgress();
				TextEffect.Init(TextParts[0].Text.Length);
				SetText(TextParts[0].Text);
				TextEffect.SetFillInstantly(FillInstantly);
			}
			else
			{
				Debug.LogWarning("TextsParts is empty!");
			}
		}

		/// <summary>
		/// Example with separator "." and text "Hi. Yo.": the bounds are {0,3,7}, and nothing
		/// follows 7. Part one is "Hi." (0 to 3). The second slice " Yo." loses its leading space,
		/// moving its start to 4, so it becomes "Yo." (4 to 7).
		/// </summary>
		private void DivideTextForParts()
		{
			// Index 0 starts the first part; each separator adds the index just past it.
			var indexes = new List<int>() { 0 };

			foreach (string separator in Separators)
			{
				int lastStep = 0;

				do
				{
					lastStep = TextSynchronizer.Phrases.Text.IndexOf(separator, lastStep, System.StringComparison.Ordinal);

					// The search continues from the end of the separator, and the Contains check
					// skips positions already found.
					if (lastStep != -1)
					{
						lastStep = lastStep + separator.Length;

						if (!indexes.Contains(lastStep))
						{
							indexes.Add(lastStep);
						}
					}

				} while (lastStep != -1);
			}

			// Positions found by different separators are collected out of order, so sorting puts
			// them back into text order.
			indexes.Sort();

			// Every character of Trim is removed as a set, not as a sequence.
			var trimChars = Trim.ToCharArray();

			// Text after the last separator forms the last part, unless it holds only trim characters.
			if (TextSynchronizer.Phrases.Text.Substring(indexes[indexes.Count - 1]).Trim(trimChars).Length > 0)
			{
				indexes.Add(TextSynchronizer.Phrases.Text.Length);
			}

			for (int i = 0; i < indexes.Count - 1; i++)
			{
				string text = TextSynchronizer.Phrases.Text.Substring(indexes[i], indexes[i + 1] - indexes[i]);

				string newStart = text.TrimStart(trimChars);

				// Trimming moves the bound by the count of removed characters; e.g. two leading
				// spaces move it by 2.
				if (text != newStart)
				{
					indexes[i] = indexes[i] + text.Length - newStart.Length;
				}

				string newEnd = text.TrimEnd(trimChars);

				if (text != newEnd)
				{
					indexes[i + 1] = indexes[i + 1] - (text.Length - newEnd.Length);
				}

				// Re-read after both bounds move, so the stored text matches StartIndex and
				// EndIndex.
				text = TextSynchronizer.Phrases.Text.Substring(indexes[i], indexes[i + 1] - indexes[i]);


				TextParts.Add(new TextPart()
				{
					Text = text,
					StartIndex = indexes[i],
					EndIndex = indexes[i + 1],
				});
			}
		}

		public override void OnTimingMoving(Timing timing, float progress)
		{
			int textIndex = TextSynchronizer.Phrases.Text.IndexOf(timing.Text, TextSynchronizer.GetCharProgress()) + (int)(progress * timing.Text.Length);

			// A gap left by trimmed characters also falls outside the part and advances it. Each
			// call moves forward by one part at most.
			if (!CurrentPart.IsPartOf(textIndex))
			{
				currentTextPartsIndex++;
				TextEffect.ResetProgress();
				TextEffect.Init(CurrentPart.Text.Length);
				SetText(CurrentPart.Text);
				TextEffect.SetFillInstantly(FillInstantly);
			}

			// Subtracting StartIndex makes the part's first glyph index 0, matching the text that
			// was set for that part.
			TextEffect.OnCharProgress(textIndex - CurrentPart.StartIndex + CharIndexOffset);
		}

		private class TextPart
		{
			public int StartIndex;
			public int EndIndex;
			public string Text;

			/// <summary>
			/// Both ends are inclusive, so the index equal to EndIndex still belongs to this part.
			/// </summary>
			public bool IsPartOf(int index)
			{
				return index >= StartIndex && index <= EndIndex;
			}
		}
	}
}
