using UnityEngine;

namespace TextEffects
{
	public class TextMeshEffect : TextEffectBase
	{
		public TextMeshEffectBase TextEffect;
		public int CharIndexOffset;

		public override void Init(TextSynchronizer textSynchronizer)
		{
			base.Init(textSynchronizer);

			if (TextEffect == null)
			{
				Debug.LogWarning("Can't find TextEffect!");
				return;
			}

			TextEffect.Init(TextSynchronizer.Phrases.Text.Length);
		}

		public override void OnTimingMoving(Timing timing, float progress)
		{
			// Finds the timing text from the char progress, so the spoken copy is found when the
			// text appears more than once, then adds the spoken share of its length.
			int index = TextSynchronizer.Phrases.Text.IndexOf(timing.Text, TextSynchronizer.GetCharProgress()) + (int)(progress * timing.Text.Length);

			TextEffect.OnCharProgress(index + CharIndexOffset);
		}
	}
}
