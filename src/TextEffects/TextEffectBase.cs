using UnityEngine;

namespace TextEffects
{
	/// <summary>
	/// An effect that a TextSynchronizer drives: it hears each timing enter, move and finish, and
	/// shows its result through the synchronizer's text.
	/// </summary>
	public class TextEffectBase : MonoBehaviour
	{
		public TextSynchronizer TextSynchronizer { get; private set; }

		public virtual void Init(TextSynchronizer textSynchronizer)
		{
			TextSynchronizer = textSynchronizer;
		}

		public virtual void OnTimingEnter(Timing timing)
		{
		}

		/// <summary>
		/// Percent is the spoken share of the timing, 0 at its start and 1 at its end.
		/// </summary>
		public virtual void OnTimingMoving(Timing timing, float percent)
		{
		}

		public virtual void OnTimingFinished(Timing timing)
		{
		}

		public virtual void OnEffectFinished()
		{
		}

		protected void SetText(string text)
		{
			TextSynchronizer.TextComponent.text = text;
		}

		/// <summary>
		/// RRGGBBAA, as a rich text colour tag takes it after the #.
		/// </summary>
		protected string ColorToHex(Color32 color)
		{
			return color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2") + color.a.ToString("X2");
		}
	}
}
