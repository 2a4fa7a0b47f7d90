/*
 * Driver that shows one timing's text at a time: entering a timing resets the vertex effect, sizes
 * it to that text and replaces the displayed text.
 */
namespace TextEffects
{
	public class TextMeshPhrasesAppearingEffect : TextMeshEffect
	{
		public bool FillInstantly;

		public override void Init(TextSynchronizer textSynchronizer)
		{
			base.Init(textSynchronizer);

			if (TextEffect == null)
			{
				UnityEngine.Debug.LogWarning("Can't find TextEffect!");
				return;
			}
		}

		public override void OnTimingEnter(Timing timing)
		{
			TextEffect.ResetProgress();
			TextEffect.Init(timing.Text.Length);
			SetText(timing.Text);
			TextEffect.SetFillInstantly(FillInstantly);
		} 
	}
}
