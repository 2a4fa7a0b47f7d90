/*
 * Highlights spoken text with rich-text colour tags. Init turns Highlighted into a hex opening
 * tag. Each callback rebuilds the whole phrase with that tag at the start and EndCode inserted
 * after the spoken characters, so everything before that point shows highlighted.
 */
using UnityEngine;

namespace TextEffects
{
	public class TextColorEffect : TextRichEffectBase
	{
		public Color32 Normal;
		public Color32 Highlighted;

		private string highlightColor;

		public override void Init(TextSynchronizer textSynchronizer)
		{
			base.Init(textSynchronizer);

			highlightColor = ColorToHex(Highlighted);

			codeStart = StartCode + highlightColor + CloseCode;
			codeStartLength = codeStart.Length;

			// An empty tag pair in front of the text means nothing is highlighted at the start.
			SetText(codeStart + EndCode + TextSynchronizer.Phrases.Text);
		}

		public override void OnTimingMoving(Timing timing, float percent)
		{
			string completeText = TextSynchronizer.Phrases.Text;
			// For example, a 10-character timing at percent 0.45 gives 4 characters; Min caps the
			// count at the timing length when percent goes past 1.
			int charsCount = (int)(timing.Text.Length * percent);
			charsCount = Mathf.Min(timing.Text.Length, charsCount);
			int progress = TextSynchronizer.GetCharProgress();
			// Searching from the current char progress finds the copy being spoken when the words
			// repeat. The insert position adds codeStart.Length because the opening tag has
			// already been prepended.
			int start = completeText.IndexOf(timing.Text, progress);

			string text = completeText.Insert(0, codeStart).Insert(start + codeStart.Length + charsCount, EndCode);

			SetText(text);
		}

		public override void OnTimingFinished(Timing timing)
		{
			int progress = TextSynchronizer.GetCharProgress();
			int start = TextSynchronizer.Phrases.Text.IndexOf(timing.Text, progress);

			string text = TextSynchronizer.Phrases.Text.Insert(0, codeStart).Insert(start + codeStart.Length + timing.Text.Length, EndCode);

			SetText(text);
		}

		/// <summary>
		/// Wraps the entire phrase, so all of it ends highlighted.
		/// </summary>
		public override void OnEffectFinished()
		{
			string text = TextSynchronizer.Phrases.Text;
			text = text.Insert(0, codeStart).Insert(codeStart.Length + text.Length, EndCode);

			SetText(text);
		}
	}
}
