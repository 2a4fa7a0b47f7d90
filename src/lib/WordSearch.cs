/*
 * Runs a word-search activity in which tiles picked through pointer and selection events spell the
 * highlighted target word, and a check marks correct words as found and scores them. Start loads
 * saved progress, fills blank tiles with random letters, restores found words and highlights the
 * first unsolved word. Selection events grow a range from startLetter to currentLetter through
 * GridPattern, and pointer-up animates the range's gems. The range positions startPos and endPos
 * persist between events and are reused by OnCheck and OnSelectWord. Found words are saved per
 * lesson and scene as the sibling indexes of their tiles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using lib;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace lib
{
    public class WordSearch : MainManager
    {
        /// <summary>
        /// Maps a start and end grid position to the tiles between them; the highlight, label, gem
        /// animation and colored flags all come from ReturnObjects on these two positions.
        /// </summary>
        private GridPattern gridPattern = new GridPattern();
        /// <summary>
        /// Most recent tile reported by a SelectionEvent; together with startLetter it defines the
        /// current range.
        /// </summary>
        private GameObject currentLetter;
        /// <summary>
        /// First tile selected since the last pointer down; it stays fixed while currentLetter
        /// moves.
        /// </summary>
        private GameObject startLetter;
        /// <summary>
        /// Written by Colorize and kept after pointer up, so OnCheck and OnSelectWord can still act
        /// on the last range.
        /// </summary>
        private Vector2 startPos;
        private Vector2 endPos;
        /// <summary>
        /// FillRandom picks one of these 26 characters uniformly for each blank tile.
        /// </summary>
        private string alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        public GameObject endLetter { get; set; }
        /// <summary>
        /// Grid tiles; each tile's sibling index is what the save stores to identify it, so
        /// reordering tiles in the hierarchy breaks restored progress.
        /// </summary>
        public List<GameObject> LetterList;
        /// <summary>
        /// Word text that receives the current range's letters and label; Colorize and createString
        /// dereference it, so one must be set before a selection event arrives.
        /// </summary>
        private GameObject selectedWordText;
        [Space(20)]
        public WordSearch.TweenType tweenType;
        [Space(20)]
        public Color32 letterBackColor = new Color32(115, 205, 255, 255);
        public Color32 letterTextColorDefault = new Color32(255, 255, 255, 255);
        /// <summary>
        /// letterTextColor marks letters of colored words; letterTextColorDefault is restored by
        /// FillRandom and ClearAll.
        /// </summary>
        public Color32 letterTextColor = new Color32(255, 255, 255, 255);
        public Color32 selectColor = new Color32(253, 220, 0, 255);
        public enum TweenType
        {
            rotate, pop
        }

        /// <summary>
        /// Persisted progress: one ColoredWord per entry of ActivityObjects, in the same order,
        /// holding tile sibling indexes for correctly spelled words and an empty list otherwise.
        /// </summary>
        WordSearchSave Save = new WordSearchSave();
        public SceneData SD;
        public AudioClip clickSound;


        public override void Start()
        {
            SD = (SceneData)FindObjectOfType(typeof(SceneData));
            this.activityData = SD.activityData;          
            // Loads into the existing Save object under the key lessonID + sceneID; OnDestroy
            // saves under the same key.
            SaveLoadManager.Instance.Load<WordSearchSave>((SD.lessonID + SD.sceneID), Save);
            base.Start();            
            // Runs before LoadActivity because FillRandom resets every tile's text color to the
            // default, which would undo the colors restored for found words.
            LetterList.ForEach(FillRandom);
            LoadActivity();
            SelectWordText();           
        }

        private void LoadActivity()
        {
            // With no saved entries nothing is restored; otherwise entries are matched to word
            // texts by their index in ActivityObjects.
            if (Save.coloredWords.Count > 0)
            {
                ActivityObjects.ForEach(loadCorrect);
            }
        }

        /// <summary>
        /// Restores one word: tiles whose sibling index appears in this word's saved entry are
        /// added to its currentWord and shown as colored. Needs Save.coloredWords to have an entry
        /// at the word's index in ActivityObjects.
        /// </summary>
        private void loadCorrect(GameObject wordText)
        {
            foreach (GameObject letterPress in LetterList)
            {
                foreach (int letterIndex in Save.coloredWords[ActivityObjects.IndexOf(wordText)].lettersIndexes)
                {
                    if (letterPress.transform.GetSiblingIndex() == letterIndex)
                    {
                        wordText.GetComponent<WordText>().currentWord.Add(letterPress);
                        letterPress.transform.GetComponentInChildren<Text>().color = letterTextColor;
                        letterPress.transform.GetComponentInChildren<Gem>().GetComponent<Image>().sprite = letterPress.transform.GetComponentInChildren<Gem>().colorGem; ;
                        letterPress.GetComponent<LetterPress>().colored = true;
                    }
                }
            }

            // An empty restored list means the word was not found; otherwise the word is shown as
            // solved: disabled, white, and labelled with the correct answer.
            if(wordText.GetComponent<WordText>().currentWord.Count > 0)
            {
                wordText.GetComponent<WordText>().enabled = false;
                wordText.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                wordText.gameObject.transform.GetChild(1).GetComponent<Text>().text = wordText.GetComponent<WordText>().correct;
            }
        }

        public override void OnCheck(CheckEvent e)
        {
            // Score is rebuilt from zero; CheckWords adds one per correct word.
            activityData.score = 0;
            // Marks the last range as colored so the ClearAll calls inside CheckWords keep its
            // text color and gem.
            gridPattern.ReturnObjects(LetterList, startPos, endPos).ForEach(SetColored);
            Save.coloredWords.Clear();
            // Rebuilds the save with one entry per word text in ActivityObjects order, which
            // loadCorrect relies on.
            ActivityObjects.ForEach(saveCorrectWords);
            ActivityObjects.ForEach(CheckWords);
            // Stops any gem animation still running before the next word is highlighted.
            StopAllCoroutines();
            SelectWordText();
            updateScore();
        }

        private void saveCorrectWords(GameObject wordText)
        {
            // The comparison does not depend on the tile, so either all tile indexes of the word
            // are stored or none; the entry is added even when empty to keep indexes aligned with
            // ActivityObjects.
            ColoredWord save = new ColoredWord();
            foreach (GameObject letterPress in wordText.GetComponent<WordText>().currentWord)
            {
                if (wordText.GetComponent<WordText>().wordString == wordText.GetComponent<WordText>().correct)
                {
                    save.lettersIndexes.Add(letterPress.transform.GetSiblingIndex());
                }
            }
            Save.coloredWords.Add(save);
        }

        public override void OnRestart(RestartEvent e)
        {
            // Wipes saved progress and score, unsolves every word, re-enables tile input (switched
            // off when all words were found) and highlights the first word again.
            StopAllCoroutines();
            Save.coloredWords.Clear();
            activityData.score = 0;
            updateScore();
            ActivityObjects.ForEach(ClearGrid);
            ActivityObjects.ForEach(EnableWords);
            LetterList.ForEach(EnableLetters);
            SelectWordText();
        }

        private void EnableWords(GameObject wordText)
        {
            wordText.GetComponent<WordText>().enabled = true;
        }

        /// <summary>
        /// Every tile gets the default text color; tiles already carrying a letter keep it, blank
        /// ones get a random capital.
        /// </summary>
        private void FillRandom(GameObject letterPress)
        {
            letterPress.transform.GetComponentInChildren<Text>().color = letterTextColorDefault;

            if (letterPress.transform.GetComponentInChildren<Text>().text == "")
            {
                letterPress.transform.GetComponentInChildren<Text>().text = alphabet[Random.Range(0, alphabet.Length)].ToString();
            }
        }

        /// <summary>
        /// Finds the first word text whose WordText is still enabled, meaning unsolved. E.g. with
        /// words 0 and 1 solved, i stops at 2 and that word is highlighted; if all are solved, i
        /// equals Count and tile input is switched off.
        /// </summary>
        private void SelectWordText()
        {
            int i = 0;
            while (i < ActivityObjects.Count && ActivityObjects[i].GetComponent<WordText>().enabled == false)
            {
                i++;
            }

            if (i < ActivityObjects.Count)
            {
                ActivityObjects.ForEach(ClearOtherWords);
                selectedWordText = ActivityObjects[i];
                selectedWordText.GetComponent<Image>().color = selectColor;
                iTween.ScaleTo(selectedWordText, iTween.Hash("scale", new Vector3(1.1f, 1.1f, 1.1f), "time", 0.2f));
                // Moves it to the end of its parent so it draws above its siblings while scaled to
                // 1.1.
                selectedWordText.transform.SetAsLastSibling();
            }

            if(i == ActivityObjects.Count)
            {
                ActivityObjects.ForEach(ClearOtherWords);
                LetterList.ForEach(disableLetters);
            }
        }

        private void disableLetters(GameObject letterPress)
        {
            letterPress.GetComponent<LetterPress>().enabled = false;
        }

        /// <summary>
        /// Only unsolved words are greyed and unscaled; solved ones keep their white color.
        /// </summary>
        private void ClearOtherWords(GameObject wordText)
        {
            if (wordText.GetComponent<WordText>().enabled == true)
            {
                wordText.GetComponent<Image>().color = new Color32(220, 220, 220, 255);
                wordText.transform.localScale = new Vector3(1, 1, 1);
            }
        }

        /// <summary>
        /// Called once per word; a correct word is disabled so SelectWordText and ClearOtherWords
        /// skip it afterwards, and a wrong one loses its tiles and label.
        /// </summary>
        private void CheckWords(GameObject wordText)
        {
            if(wordText.GetComponent<WordText>().wordString == wordText.GetComponent<WordText>().correct)
            {
                wordText.GetComponent<WordText>().enabled = false;
                wordText.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                activityData.score+=1;                
            }
            else
            {
                wordText.GetComponent<WordText>().currentWord.ForEach(ResetColored);
                wordText.GetComponent<WordText>().currentWord.Clear();
                wordText.transform.GetChild(1).GetComponent<Text>().text = "";
            }

            // Resets every uncolored tile, then reapplies the colored look to tiles in any word's
            // currentWord so tiles of found words stay colored.
            LetterList.ForEach(ClearAll);
            ActivityObjects.ForEach(ColorWords);
            wordText.transform.localScale = new Vector3(1, 1, 1);
        }      

        private void EnableLetters(GameObject letterPress)
        {
            letterPress.GetComponent<LetterPress>().enabled = true;
        }

        /// <summary>
        /// ResetColored runs before ClearAll so ClearAll treats these tiles as uncolored and fully
        /// resets their text and gem.
        /// </summary>
        private void ClearGrid(GameObject wordText)
        {
            wordText.transform.GetChild(1).GetComponent<Text>().text = "";
            wordText.GetComponent<WordText>().currentWord.ForEach(ResetColored);
            wordText.GetComponent<WordText>().currentWord.ForEach(ClearAll);
            wordText.GetComponent<WordText>().currentWord.Clear();
            LetterList.ForEach(fixColor);
        }

        /// <summary>
        /// Pointer down starts a fresh selection: trackers and the selected word's tiles are
        /// cleared, gem animations stopped and uncolored tiles reset. Pointer up keeps the range
        /// and, if it spans more than one tile, animates its gems.
        /// </summary>
        private void OnPointerEvent(PointerEvent e)
        {
            if (e.pointerDown)
            {
                currentLetter = null;
                startLetter = null;
                endLetter = null;

                if (selectedWordText)
                {
                     selectedWordText.GetComponent<WordText>().currentWord.Clear();
                }

                StopAllCoroutines();
                LetterList.ForEach(ClearAll);
                return;
            }
            endLetter = currentLetter;

            if (selectedWordText)
            {
                clearIt();
            }

            if (gridPattern.ReturnObjects(LetterList, startPos, endPos).Count > 1)
            {
                StartCoroutine(animateGem());
            }
        }

        private void clearIt()
        {
            // A range of fewer than two tiles is not kept: the selected word's label is cleared
            // and uncolored tiles are reset.
            if (gridPattern.ReturnObjects(LetterList, startPos, endPos).Count < 2)
            {
                selectedWordText.GetComponent<WordText>().currentWord.Clear();
                selectedWordText.GetComponent<WordText>().currentWord.ForEach(ResetColored);
                selectedWordText.transform.GetChild(1).GetComponent<Text>().text = "";
                LetterList.ForEach(ClearAll);
            }
        }

        /// <summary>
        /// Resets the tile's colored flag and background as soon as any word text's currentWord
        /// lacks it; OnSelectWord follows with ColorWords to re-mark tiles that belong to a word.
        /// </summary>
        private void fixColor(GameObject letter)
        {
            foreach (GameObject wordText in ActivityObjects)
            {
                if(wordText.GetComponent<WordText>().currentWord.Contains(letter) == false)
                {
                    letter.GetComponent<LetterPress>().colored = false;
                    letter.GetComponent<Image>().sprite = letter.GetComponent<LetterPress>().normal;
                }
            }
        }

        /// <summary>
        /// The first selection after pointer down fixes startLetter; every selection moves
        /// currentLetter and redraws the range.
        /// </summary>
        private void OnSelect(SelectionEvent e)
        {
            currentLetter = e.target;

            if (startLetter == null)
            {
                startLetter = e.target;
            }

            Colorize();
        }         

        /// <summary>
        /// The background always returns to the normal sprite; text color and gem are reset only on
        /// uncolored tiles, so colored letters keep their look.
        /// </summary>
        private void ClearAll(GameObject letterPress)
        {
            letterPress.GetComponent<Image>().sprite = letterPress.GetComponent<LetterPress>().normal;

            if (letterPress.GetComponent<LetterPress>().colored == false)
            {
                letterPress.GetComponent<Image>().sprite = letterPress.GetComponent<LetterPress>().normal;
                letterPress.transform.GetComponentInChildren<Text>().color = letterTextColorDefault;
                iTween.Stop(letterPress.transform.GetComponentInChildren<Gem>().gameObject);
                gemReset(letterPress.transform.GetComponentInChildren<Gem>().gameObject);
            }
        }
        
        /// <summary>
        /// Only the transform property that gemTween animates for the current tweenType is reset.
        /// </summary>
        private void gemReset(GameObject gem)
        {
            gem.GetComponent<Image>().sprite = gem.GetComponent<Gem>().greyGem;

            if (tweenType == TweenType.rotate)
            {
                gem.transform.localRotation = Quaternion.identity;
            }

            if (tweenType == TweenType.pop)
            {
                gem.transform.localScale = new Vector3(1, 1, 1);
            }
        }

        /// <summary>
        /// Both tweens run in two stages: the gem turns edge-on (90 degrees about Y) or shrinks to
        /// 0.3 over 0.3 s, then the named onComplete method on this object swaps in the colored
        /// sprite and plays the reverse tween. The onComplete strings must match the method names
        /// exactly.
        /// </summary>
        private void gemTween(GameObject gem)
        {
            if (tweenType == TweenType.rotate)
            {
                iTween.RotateTo(gem, iTween.Hash("rotation", new Vector3(0, 90, 0), "easetype", "spring", "time", 0.3f, "onComplete", "OnCompleteGemRotation", "onCompleteTarget", this.gameObject, "onCompleteParams", gem));
            }

            if (tweenType == TweenType.pop)
            {
                iTween.ScaleTo(gem, iTween.Hash("scale", new Vector3(0.3f, 0.3f, 0.3f), "easetype", "spring", "time", 0.3f, "onComplete", "OnCompleteGemScale", "onCompleteTarget", this.gameObject, "onCompleteParams", gem));
            }          
        }

        private void OnCompleteGemRotation(GameObject gem)
        {
            EventManager.Instance.Dispatch(new SoundClipEvent { audioClip = clickSound });

            // The Text found under the gem gets the found-letter color.
            gem.transform.GetComponentInChildren<Text>().color = letterTextColor;
            gem.GetComponent<Image>().sprite = gem.GetComponent<Gem>().colorGem;
            iTween.RotateTo(gem, iTween.Hash("rotation", new Vector3(0, 0, 0), "easetype", "easeOutBounce", "time", 0.3f));
        }

        private void OnCompleteGemScale(GameObject gem)
        {
            EventManager.Instance.Dispatch(new SoundClipEvent { audioClip = clickSound });

            // Expects the gem's first child to carry the Text.
            gem.transform.GetChild(0).GetComponent<Text>().color = letterTextColor;
            gem.GetComponent<Image>().sprite = gem.GetComponent<Gem>().colorGem;
            iTween.ScaleTo(gem, iTween.Hash("scale", new Vector3(1, 1, 1), "easetype", "easeOutBounce", "time", 0.3f));
        }

        /// <summary>
        /// Redraws the range from startLetter to currentLetter: clears the label and uncolored
        /// tiles, highlights the range, appends each tile's letter to the label in range order and
        /// stores the range as the selected word's currentWord. If ReturnObjects gives no tiles,
        /// the old highlight and label stay but currentWord becomes empty.
        /// </summary>
        private void Colorize()
        {
            startPos = startLetter.GetComponent<LetterPress>().gridPos;
            endPos = currentLetter.GetComponent<LetterPress>().gridPos;

            if (gridPattern.ReturnObjects(LetterList, startPos, endPos).Count != 0)
            {
                selectedWordText.transform.GetChild(1).GetComponent<Text>().text = "";
                LetterList.ForEach(ClearAll);
            }

            gridPattern.ReturnObjects(LetterList, startPos, endPos).ForEach(ColorLetters);
            gridPattern.ReturnObjects(LetterList, startPos, endPos).ForEach(createString);
            selectedWordText.GetComponent<WordText>().currentWord = gridPattern.ReturnObjects(LetterList, startPos, endPos);
        }

        /// <summary>
        /// Reveals the range one tile every 0.1 s; e.g. a five-tile range starts its last gem tween
        /// after 0.5 s. Already colored tiles only get their background reset. StopAllCoroutines on
        /// pointer down, check and restart cancels it.
        /// </summary>
        IEnumerator animateGem()
        {
            foreach (GameObject letterPress in gridPattern.ReturnObjects(LetterList, startPos, endPos))
            {
                yield return new WaitForSeconds(0.1f);

                if (letterPress.GetComponent<LetterPress>().colored == false)
                {
                    gemTween(letterPress.GetComponentInChildren<Gem>().gameObject);
                }

                letterPress.GetComponent<Image>().sprite = letterPress.GetComponent<LetterPress>().normal;
            }
        }     

        private void ColorLetters(GameObject letterPress)
        {
            letterPress.GetComponent<Image>().sprite = letterPress.GetComponent<LetterPress>().selected;
        }    

        /// <summary>
        /// Switching words first marks the last range as colored, then discards the newly chosen
        /// word's earlier tiles, so picking a word again restarts it. ColorWords at the end
        /// re-marks tiles still held by any word.
        /// </summary>
        private void OnSelectWord(SelectedWordEvent e)
        {
            gridPattern.ReturnObjects(LetterList, startPos, endPos).ForEach(SetColored);
            LetterList.ForEach(fixColor);
            clearIt();
            selectedWordText = e.target;
            ActivityObjects.ForEach(DisableWordText);
            selectedWordText.GetComponent<WordText>().selected = true;
            ActivityObjects.ForEach(ClearOtherWords);
            selectedWordText.GetComponent<Image>().color = selectColor;
            selectedWordText.transform.GetChild(1).GetComponent<Text>().text = "";
            selectedWordText.GetComponent<WordText>().currentWord.ForEach(ResetColored);
            selectedWordText.GetComponent<WordText>().currentWord.ForEach(ClearAll);
            selectedWordText.GetComponent<WordText>().currentWord.Clear();
            iTween.ScaleTo(selectedWordText, iTween.Hash("scale", new Vector3(1.1f, 1.1f, 1.1f), "time", 0.2f));
            selectedWordText.transform.SetAsLastSibling();
            LetterList.ForEach(fixColor);
            ActivityObjects.ForEach(ColorWords);
        }

        private void ColorWords(GameObject wordText)
        {
            wordText.GetComponent<WordText>().currentWord.ForEach(ColorCurrentWord);
        }

        private void ColorCurrentWord(GameObject letterPress)
        {
            letterPress.GetComponent<LetterPress>().colored = true;
            letterPress.transform.GetComponentInChildren<Gem>().GetComponent<Image>().sprite = letterPress.transform.GetComponentInChildren<Gem>().colorGem;
            letterPress.transform.GetComponentInChildren<Text>().color = letterTextColor;
        }

        private void DisableWordText(GameObject wordText)
        {
            wordText.GetComponent<WordText>().selected = false;
        }

        private void SetColored(GameObject letterPress)
        {
            letterPress.GetComponent<LetterPress>().colored = true;
        }

        private void ResetColored(GameObject letterPress)
        {
            letterPress.GetComponent<LetterPress>().colored = false;
        }      

        /// <summary>
        /// Appends this tile's letter to the selected word's label; Colorize clears the label
        /// first, so the label reads the range in order.
        /// </summary>
        private void createString(GameObject letterPress)
        {
            selectedWordText.transform.GetChild(1).GetComponent<Text>().text = selectedWordText.transform.GetChild(1).GetComponent<Text>().text + letterPress.transform.GetComponentInChildren<Text>().text;
        }

        /// <summary>
        /// Listeners added here are removed in OnDisable with the same handlers, so a disabled
        /// activity receives no events.
        /// </summary>
        public override void OnEnable()
        {
            base.OnEnable();
            EventManager.Instance.AddListener<PointerEvent>(OnPointerEvent);
            EventManager.Instance.AddListener<SelectionEvent>(OnSelect);
            EventManager.Instance.AddListener<SelectedWordEvent>(OnSelectWord);
        }

        public override void OnDisable()
        {
            base.OnDisable();
            EventManager.Instance.RemoveListener<PointerEvent>(OnPointerEvent);
            EventManager.Instance.RemoveListener<SelectionEvent>(OnSelect);
            EventManager.Instance.RemoveListener<SelectedWordEvent>(OnSelectWord);
        }
        void OnDestroy()
        {
            // Stops all running iTween animations, not just this object's, then saves progress
            // when the scene allows saving.
            if (iTween.Count() > 0)
            {
                iTween.Stop();
            }

            if (SD.enableSave)
            {
            SaveLoadManager.Instance.Save<WordSearchSave>((SD.lessonID + SD.sceneID), Save);
            }
        }
    }
}
