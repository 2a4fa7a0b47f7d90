using System.Collections.Generic;
using UnityEngine;

namespace TextEffects
{
	/// <summary>
	/// Splits the phrase text at separators and shows one part at a time, restarting the mesh
	/// effect for each part.
	/// </summary>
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

		private void DivideTextForParts()
		{
			// Index 0 starts the first part; each separator adds the index just past it. Text
			// after the last separator forms no part.
			var indexes = new List<int>() { 0 };

			foreach (string separator in Separators)
			{
				int lastStep = 0;

				do
				{
					lastStep = TextSynchronizer.Phrases.Text.IndexOf(separator, lastStep, System.StringComparison.Ordinal);

					// The Contains check skips positions already found, and the search then
					// continues from the end of the separator.
					if (lastStep != -1 && !indexes.Contains(lastStep + separator.Length))
					{
						lastStep = lastStep + separator.Length;
						indexes.Add(lastStep);
					}

				} while (lastStep != -1);
			}

			indexes.Sort();

			var trimChars = Trim.ToCharArray();

			for (int i = 0; i < indexes.Count - 1; i++)
			{
				string text = TextSynchronizer.Phrases.Text.Substring(indexes[i], indexes[i + 1] - indexes[i]);

				string newStart = text.TrimStart(trimChars);

				// Trimming moves the bound by the length of the whole Trim string, not by the
				// count of removed characters; e.g. Trim " " moves it by 1.
				if (text != newStart)
				{
					indexes[i] = indexes[i] + trimChars.Length;
				}

				string newEnd = text.TrimEnd(trimChars);

				if (text != newEnd)
				{
					indexes[i + 1] = indexes[i + 1] - trimChars.Length;
				}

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
			int index = TextSynchronizer.GetCharProgress();
			int textIndex = TextSynchronizer.Phrases.Text.IndexOf(timing.Text, index) + (int)(progress * timing.Text.Length);

			// Moving past the current part's EndIndex switches to the next part and resets the
			// effect for its text.
			if (!CurrentPart.IsPartOf(textIndex))
			{
				currentTextPartsIndex++;
				TextEffect.ResetProgress();
				TextEffect.Init(CurrentPart.Text.Length);
				SetText(CurrentPart.Text);
				TextEffect.SetFillInstantly(FillInstantly);
			}

			TextEffect.OnCharProgress(textIndex - CurrentPart.StartIndex + CharIndexOffset);
		}

		private class TextPart
		{
			public int StartIndex;
			public int EndIndex;
			public string Text;

			/// <summary>
			/// Both ends are inclusive, so an index on a boundary belongs to the earlier part.
			/// </summary>
			public bool IsPartOf(int index)
			{
				return index >= StartIndex && index <= EndIndex;
			}
		}
	}
}
