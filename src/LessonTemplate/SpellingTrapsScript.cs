using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace LessonTemplate
{
    /// <summary>
    /// The spelling-traps panel: when it opens it lists AddWords' trap rows, each row's English word
    /// with the letters at its spellingTrapIndexes marked, and a click on one plays that row's clip.
    /// AddWords stops what it plays whenever the shown group changes.
    /// </summary>
    public class SpellingTrapsScript : MonoBehaviour
    {
        public static SpellingTrapsScript Instance;
        public AudioSource audioSource;
        public GameObject spellingTrapPrefab;
        private List<GameObject> spellingTraps = new List<GameObject>();

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// The rows are made the first time the panel opens after AddWords has read the lesson.
        /// </summary>
        void OnEnable()
        {
            if (spellingTraps.Count != 0 || AddWords.AddWordsVars == null)
            {
                return;
            }
            foreach (GameObject row in AddWords.AddWordsVars.SpellingTraps)
            {
                WordContainer wordContainer = row.GetComponent<WordContainer>();
                string word = wordContainer.wordEnglish.text;
                string marked = "";
                for (int i = 0; i < word.Length; i++)
                {
                    if (System.Array.IndexOf(wordContainer.spellingTrapIndexes, i.ToString()) >= 0)
                    {
                        marked += "<color=red>" + word[i] + "</color>";
                    }
                    else
                    {
                        marked += word[i];
                    }
                }

                GameObject obj = Instantiate(spellingTrapPrefab, transform);
                obj.GetComponent<Text>().text = marked;
                obj.GetComponent<Button>().onClick.AddListener(() => PlaySpellingTrap(row));
                spellingTraps.Add(obj);
            }
        }

        void PlaySpellingTrap(GameObject row)
        {
            audioSource.clip = FindAndPlayClip.FindAndPlayClipVars.PlayCurrentSound(row.name);
            audioSource.Play();
        }

        public void ResetPreviousPlayingSpellingTrap()
        {
            audioSource.Stop();
        }
    }
}
