using UnityEngine;
using UnityEngine.UI;

namespace TextEffects
{
	/// <summary>
	/// Plays the narration of Phrases and walks its timings by the audio's time, telling Effect
	/// when each timing enters, moves and finishes, and when the last one is done.
	/// </summary>
	public class TextSynchronizer : MonoBehaviour
	{
		public PhraseAsset Phrases;
		public Text TextComponent;
		public TextEffectBase Effect;
		public AudioSource Source;

		private bool isPlaying;
		private int timingIndex;
		private bool timingEntered;
		private int charProgress;

		/// <summary>
		/// The index in Phrases.Text just past the last finished timing.
		/// </summary>
		public int GetCharProgress()
		{
			return charProgress;
		}

		public void Play()
		{
			Stop();
			TextComponent.text = Phrases.Text;
			Source.clip = Phrases.Clip;
			Source.Play();
			Effect.Init(this);
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
			timingIndex = 0;
			timingEntered = false;
			charProgress = 0;
		}

		private void Update()
		{
			if (!isPlaying)
			{
				return;
			}

			float time = Source.time;

			while (timingIndex < Phrases.Timings.Count)
			{
				Timing timing = Phrases.Timings[timingIndex];

				if (time < timing.StartPosition)
				{
					return;
				}

				if (!timingEntered)
				{
					timingEntered = true;
					Effect.OnTimingEnter(timing);
				}

				if (time < timing.EndPosition)
				{
					Effect.OnTimingMoving(timing, (time - timing.StartPosition) / timing.Size);
					return;
				}

				Effect.OnTimingFinished(timing);

				int start = Phrases.Text.IndexOf(timing.Text, charProgress);
				if (start >= 0)
				{
					charProgress = start + timing.Text.Length;
				}

				timingIndex++;
				timingEntered = false;
			}

			isPlaying = false;
			Effect.OnEffectFinished();
		}
	}
}
