using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace LessonTemplate
{
    /// <summary>
    /// Sits on a row's English text and plays the row's clip, found by the row's name, when its
    /// Button is clicked. At the end of the clip the row counts as heard and, while Play All runs,
    /// the queue moves on to the next row.
    /// </summary>
    public class PlayOneWord : MonoBehaviour
    {
        /// <summary>
        /// Set by every row as it wakes; the reset acts on whichever row is playing.
        /// </summary>
        public static PlayOneWord PlayOneWordVars;
        private static PlayOneWord previousPlaying;
        private AudioSource audioSource;
        private Coroutine playing;

        void Awake()
        {
            PlayOneWordVars = this;
            audioSource = GetComponentInParent<AudioSource>();
            // Added in Awake, because Play All clicks rows of a group in the same frame that shows it.
            GetComponent<Button>().onClick.AddListener(OnWordClick);
        }

        void OnWordClick()
        {
            ResetPreviousPlayingAudio();
            previousPlaying = this;
            playing = StartCoroutine(PlayWord());
        }

        IEnumerator PlayWord()
        {
            GameObject row = transform.parent.gameObject;
            audioSource.clip = FindAndPlayClip.FindAndPlayClipVars.PlayCurrentSound(row.name);
            audioSource.Play();
            yield return new WaitWhile(() => audioSource.isPlaying);

            previousPlaying = null;
            AddWords.AddWordsVars.SetCurrentWordHasPlayed(row);
            if (AddWords.AddWordsVars.playAllClicked)
            {
                AddWords.AddWordsVars.RemoveCurrentPlayedSoundFromList();
                AddWords.AddWordsVars.FindNextWordToPlay();
            }
        }

        /// <summary>
        /// Stops the row that is playing, so its end no longer moves Play All on.
        /// </summary>
        public void ResetPreviousPlayingAudio()
        {
            if (previousPlaying != null)
            {
                previousPlaying.StopCoroutine(previousPlaying.playing);
                previousPlaying.audioSource.Stop();
                previousPlaying = null;
            }
        }
    }
}
