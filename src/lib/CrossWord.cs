/*
 * Runs a crossword. Each ListOfWords entry pairs one word's letter cells, which are InputFields,
 * with its solution, and Init records every word in allWords and in each cell's Letter.letterWord.
 * A word becomes current either through a number click, which indexes allWords from one, or
 * through a letter click. The currentWord setter then highlights that word. Typing upper-cases the
 * cell and moves focus forward or back within currentWord, skipping disabled cells. Check spells
 * each word from its cells, scores the ones that match, locks their cells and announces their
 * numbers. Restart unlocks and blanks the whole grid.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static lib.EventManager;

namespace lib
{
    public class CrossWord : MainManager
    {
        public List<ListOfWords> listOfWords = new List<ListOfWords>();
        /// <summary>
        /// Distinct word lists in listOfWords order; a word's position here plus one is the number
        /// used by NumClickEvent and ColorNumEvent.
        /// </summary>
        private List<List<GameObject>> allWords = new List<List<GameObject>>();

        private ColorNumEvent colorNumEvent = new ColorNumEvent();
        private ResetNumEvent resetNumEvent = new ResetNumEvent();
        private NumClickEvent numClickEvent = new NumClickEvent();

        private List<GameObject> _currentWord;

        private GameObject currentInput;

        public List<GameObject> currentWord
        {
            get { return _currentWord; }
            // Every assignment repaints the grid, even when the same word is assigned again.
            set
            {
                _currentWord = value;
                colorWord(currentWord);
            }
        }

        public override void Start()
        {
            // Init runs before base.Start, so the cells are unlocked and blank before the score is
            // first published.
            Init();
            base.Start();
        }

        /// <summary>
        /// Adds each word once to allWords and to its letters' letterWord, and unlocks the letters.
        /// </summary>
        void Init()
        {
            // Listeners are detached while Init runs because Letter.Init sets every text to " ",
            // which would otherwise fire OnValueChanged and move focus.
            removeOnChanged();
            foreach (var item in listOfWords)
            {
                if (!allWords.Contains(item.word))
                    allWords.Add(item.word);

                foreach (var letter in item.word)
                {
                    letter.GetComponent<Letter>().Init(item.word);
                }
            }

            addOnChanged();
        }

        void addOnChanged()
        {
            foreach (var item in listOfWords)
            {
                foreach (var letter in item.word)
                {
                    // A crossing cell is in two words: removed first, it gets the listener once.
                    letter.GetComponent<InputField>().onValueChanged.RemoveListener(OnValueChanged);
                    letter.GetComponent<InputField>().onValueChanged.AddListener(OnValueChanged);
                }
            }
        }

        void removeOnChanged()
        {
            foreach (var item in listOfWords)
            {
                foreach (var letter in item.word)
                {
                    letter.GetComponent<InputField>().onValueChanged.RemoveListener(OnValueChanged);
                }
            }
        }

        void OnValueChanged(string arg0)
        {
            // The edited cell is taken from the event system's selection, because onValueChanged
            // passes only the new text.
            currentInput = EventSystem.current.currentSelectedGameObject;
            currentInput.GetComponent<InputField>().text = arg0.ToUpper();
            if (Input.GetKey(KeyCode.Backspace))
            {
                BackAction();
            }
            else if (Input.GetKey(KeyCode.Delete))
            {
                // Delete blanks the cell and leaves focus where it is.
                currentInput.GetComponent<InputField>().text = " ";
                return;
            }
            else
            {
                ForwardAction();
            }
        }

        void BackAction()
        {
            if (previousLetter())
            {
                previousLetter();
            }
        }

        void ForwardAction()
        {
            if (nextLetter())
            {
                nextLetter();
            }
        }

        bool previousLetter()
        {
            // The search moves left past disabled, already solved cells, but stops at index 0.
            // Focus moves only if a cell was found, and the cell being left is blanked first. From
            // the first cell the index is -1, so nothing changes.
            var index = currentWord.IndexOf(currentInput) - 1;

            while (index > 0 && !(currentWord[index].GetComponent<InputField>().enabled))
            {
                index--;
            }

            if (index >= 0)
            {
                currentInput.GetComponent<InputField>().text = " ";
                currentWord[index].GetComponent<InputField>().ActivateInputField();
                return true;
            }

            return false;
        }

        bool nextLetter()
        {
            // The search moves right past disabled cells. For cells [A enabled, B disabled, C
            // enabled] with focus on A, index 1 is skipped and C is activated. At the end of the
            // word the result is false and focus stays. If the focused cell is not in currentWord,
            // IndexOf gives -1 and the search starts at cell 0.
            var index = currentWord.IndexOf(currentInput) + 1;

            while (index < currentWord.Count && !(currentWord[index].GetComponent<InputField>().enabled))
            {
                index++;
            }

            if (index < currentWord.Count)
            {
                currentWord[index].GetComponent<InputField>().ActivateInputField();
                return true;
            }

            return false;
        }

        // ============================ Restart ============================
        public override void OnRestart(RestartEvent e)
        {
            activityData.score = 0;
            // Init enables and blanks every cell again, undoing disableLetters.
            Init();
            clearOnlyTexts();
            clearCross();
            // A negative number is skipped by OnNumClick and hides every Clue whose label does not
            // read it, which clears the selection.
            numClickEvent.number = -100;
            EventManager.Instance.Dispatch(numClickEvent);
            EventManager.Instance.Dispatch(resetNumEvent);
            updateScore();
        }

        // ============================ Check ============================
        public override void OnCheck(CheckEvent e)
        {
            activityData.score = 0;
            // Solved words keep their text, so they are scored again on each check. clearOnlyTexts
            // then blanks only cells that are still enabled, which wipes the letters of unsolved
            // words.
            CheckWords();
            clearOnlyTexts();
            clearCross();
            numClickEvent.number = -100;
            EventManager.Instance.Dispatch(numClickEvent);
        }
        private void OnPanelClick(CrossPanelEvent e)
        {
            // Selecting the manager's own object takes focus off the current cell, which fires
            // Letter.OnDeselect.
            EventSystem.current.SetSelectedGameObject(gameObject);
            clearCross();
        }
        // ============================ Listeners ============================
        public override void OnEnable()
        {
            base.OnEnable();
            EventManager.Instance.AddListener<LetterClickEvent>(OnLetterClick);
            EventManager.Instance.AddListener<NumClickEvent>(OnNumClick);
            EventManager.Instance.AddListener<CrossPanelEvent>(OnPanelClick);

            //this is for Editor Only!!!
            addOnChanged();
        }

        public override void OnDisable()
        {
            base.OnDisable();
            EventManager.Instance.RemoveListener<LetterClickEvent>(OnLetterClick);
            EventManager.Instance.RemoveListener<NumClickEvent>(OnNumClick);
            EventManager.Instance.RemoveListener<CrossPanelEvent>(OnPanelClick);
            //this is for Editor Only!!!
            removeOnChanged();
        }

        void OnNumClick(NumClickEvent e)
        {

            // Negative numbers mean clear the selection and are ignored here.
            if (e.number < 0)
                return;

            // Numbers start at 1: number 1 selects allWords[0].
            currentWord = allWords[e.number - 1];
            int index = 0;

            // Focus goes to the first enabled cell, but the search stops at the last cell, which
            // is then activated. If the first two cells were already solved by crossing words, the
            // third cell gets focus.
            while (index < currentWord.Count - 1 && !(currentWord[index].GetComponent<InputField>().enabled))
            {
                index++;
            }
            currentWord[index].GetComponent<InputField>().ActivateInputField();

        }

        void OnLetterClick(LetterClickEvent e)
        {
            currentWord = getCurrentWord(e.target);
        }

        /// <summary>
        /// Removes the highlight from every enabled cell, then tints the enabled cells of the given
        /// word. Disabled, solved cells keep their grey.
        /// </summary>
        void colorWord(List<GameObject> word)
        {
            //to white all
            foreach (var item in listOfWords)
            {
                foreach (var letter in item.word)
                {
                    if (letter.GetComponent<Letter>().enabled)
                        letter.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                }
            }
            //to activ color
            foreach (var letters in word)
            {
                if (letters.GetComponent<Letter>().enabled)
                    letters.GetComponent<Image>().color = new Color32(200, 230, 235, 255);
            }
        }

        List<GameObject> getCurrentWord(GameObject letter)
        {
            // A crossing cell holds two words. Clicking it selects its first word unless that word
            // is already current, in which case the second is chosen, so repeated clicks switch
            // between across and down.
            if (currentWord == letter.GetComponent<Letter>().letterWord[0] && letter.GetComponent<Letter>().letterWord.Count > 1)
                return letter.GetComponent<Letter>().letterWord[1];

            return letter.GetComponent<Letter>().letterWord[0];
        }

        void CheckWords()
        {
            foreach (var item in listOfWords)
            {
                string word = "";

                foreach (var letter in item.word)
                {
                    // Empty cells hold " ", so a word with any blank cell never matches. For
                    // solution "cat" and cells "C", "A", "T" the spelled text "CAT" equals the
                    // upper-cased solution.
                    word += letter.GetComponent<InputField>().text;
                }

                if (word == item.solution.ToUpper())
                {
                    activityData.score++;
                    item.word.ForEach(disableLetters);
                    updateScore();

                    // Sends the word's one-based position as text.
                    colorNumEvent.number = (allWords.IndexOf(item.word) + 1).ToString();
                    EventManager.Instance.Dispatch(colorNumEvent);
                }
            }
        }


        void clearOnlyTexts()
        {
            // Detached so that blanking cells does not trigger the focus movement in
            // OnValueChanged.
            removeOnChanged();
            foreach (var item in listOfWords)
            {
                foreach (var letter in item.word)
                {
                    if (letter.GetComponent<Letter>().enabled)
                        letter.GetComponent<InputField>().text = " ";
                }
            }
            addOnChanged();
        }

        void clearCross()
        {
            foreach (var item in listOfWords)
            {
                foreach (var letter in item.word)
                {
                    if (letter.GetComponent<Letter>().enabled)
                        letter.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                }
            }
        }

        void disableLetters(GameObject letter)
        {
            letter.GetComponent<InputField>().enabled = false;
            // Disabling Letter takes the cell out of colorWord, clearCross and clearOnlyTexts.
            // Disabling the InputField makes navigation skip the cell.
            letter.GetComponent<Letter>().enabled = false;
            letter.GetComponent<Image>().color = new Color32(225, 225, 225, 255);
        }
    }
}
