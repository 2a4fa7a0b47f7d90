using UnityEngine;

namespace LessonTemplate
{
    /// <summary>
    /// The spelling-traps panel's player; AddWords stops what it plays whenever the shown group
    /// changes.
    /// </summary>
    public class SpellingTrapsScript : MonoBehaviour
    {
        public static SpellingTrapsScript Instance;
        public AudioSource audioSource;

        void Awake()
        {
            Instance = this;
        }

        public void ResetPreviousPlayingSpellingTrap()
        {
            audioSource.Stop();
        }
    }
}
