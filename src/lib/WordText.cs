/*
 * Label for one target word: it holds the tiles picked for it, the correct answer and, through
 * wordString, the picked letters joined in order, which WordSearch compares with correct. A click
 * plays the click sound and dispatches a SelectedWordEvent carrying the clicked object.
 */
using System.Collections.Generic;
using UnityEngine;
using lib;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace lib
{
    public class WordText : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>
        /// One event instance is reused; each click overwrites its target before dispatch.
        /// </summary>
        private SelectedWordEvent selectedWordEvent = new SelectedWordEvent();
        public List<GameObject> currentWord;
        public string correct;
        public bool selected { get; set; }
        /// <summary>
        /// E.g. tiles reading C, A, T give "CAT".
        /// </summary>
        public string wordString
        {
            get
            {
                string value = "";

                foreach (GameObject letterPress in currentWord)
                {
                    value = value + letterPress.transform.GetComponentInChildren<Text>().text;
                }

                return value;
            }
        }
        public AudioClip clickSound;

        void Awake()
        {
            currentWord = new List<GameObject>();

            // Only the first sibling starts as selected.
            if (transform.GetSiblingIndex() == 0)
            {
                selected = true;
            }
            else
            {
                selected = false;
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            EventManager.Instance.Dispatch(new SoundClipEvent { audioClip = clickSound });
            selectedWordEvent.target = (eventData.pointerPress); ;
            EventManager.Instance.Dispatch(selectedWordEvent);
        }
    }

    public class SelectedWordEvent : CustomEvent
    {
        public GameObject target
        {
            get;
            set;
        }
    }
}
