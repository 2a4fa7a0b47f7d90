/*
 * One crossword cell. It keeps the word lists it belongs to, two for a crossing cell, and reports
 * clicks and drops as LetterClickEvent so CrossWord can pick the current word. It keeps the whole
 * text of its InputField selected so the next keystroke replaces it. While selected, its green
 * channel pulses through an iTween ping-pong; on deselect the tween stops and the cell gets the
 * highlight color.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace lib
{
    public class Letter : MonoBehaviour, IPointerClickHandler, IDropHandler, IUpdateSelectedHandler, ISelectHandler, IDeselectHandler
    {
        [HideInInspector]
        public List<List<GameObject>> letterWord = new List<List<GameObject>>();
        private LetterClickEvent letterClickEvent = new LetterClickEvent();

        private InputField thisInput;

        Color letterColor;

        /// <summary>
        /// Adds the word once, so a crossing cell ends up with two entries in letterWord.
        /// </summary>
        public void Init(List<GameObject> word)
        {
            if (!letterWord.Contains(word))
                letterWord.Add(word);
            enabled = true;
            gameObject.GetComponent<InputField>().text = " ";
            gameObject.GetComponent<InputField>().enabled = true;
            // The color captured here is the base for the selection pulse.
            letterColor = gameObject.GetComponent<Image>().color;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            resetCaret(eventData);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            resetCaret(eventData);
        }

        void resetCaret(PointerEventData eventData)
        {
            letterClickEvent.target = eventData.pointerPress;
            EventManager.Instance.Dispatch(letterClickEvent);

            // Blank text is turned into " " so there is always a character to select. The three
            // caret steps then leave the whole text selected.
            thisInput = eventData.pointerPress.GetComponent<InputField>();

            if (thisInput.text == "")
                thisInput.text = " ";

            thisInput.caretPosition = 1;
            thisInput.MoveTextEnd(true);
            thisInput.selectionFocusPosition = 0;
        }

        public void OnUpdateSelected(BaseEventData eventData)
        {
            // Runs each frame while the cell is selected, keeping the full-text selection in place
            // as the user types.
            thisInput = eventData.selectedObject.GetComponent<InputField>();
            thisInput.caretPosition = 1;
            thisInput.MoveTextEnd(true);
            thisInput.selectionFocusPosition = 0;
        }

        public void OnDrop(PointerEventData eventData)
        {
            resetCaret(eventData);

        }

        public void OnSelect(BaseEventData eventData)
        {
            // Moves the color from letterColor to the same color with green at 0.8 over 0.4
            // seconds and back, repeating. Each step is passed to onTweenUpdateColor.
            iTween.ValueTo(eventData.selectedObject, iTween.Hash("from", letterColor, "to", new Color(letterColor.r, 0.8f, letterColor.b, letterColor.a), "time", 0.4f, "loopType", "pingPong", "onupdate", "onTweenUpdateColor"));
        }

        void onTweenUpdateColor(Color color)
        {
            GetComponent<Image>().color = color;
        }

        public void OnDeselect(BaseEventData eventData)
        {
            GetComponent<Image>().color = new Color32(200, 230, 235, 255);

            iTween.Stop(eventData.selectedObject);
        }
    }
}
