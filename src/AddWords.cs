/*
 * Builds a scrolling vocabulary list from an XML file and manages its sections, example popup,
 * favourites and sequential playback. Start loads saved play flags and favourites, then finds the
 * root child whose element name equals the lesson ID. It creates one row per word, general word
 * and phrase entry, adding each row to its section list and to AllWords in that order. Popup
 * navigation and the per-row played flags index into AllWords. Play-all works through a copy of
 * the visible section, then moves on to later sections, and a full pass over every flag counts as
 * one attempt. OnDestroy writes the flags and favourites back.
 */
using System.Collections.Generic;
using System.Xml;
using lib;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LessonTemplate;
using UnityEngine.Playables;

public class AddWords : MonoBehaviour {

    #region Variables for Inspector

    /// <summary>
    /// Used as a base folder: Awake appends the vocabulary file's relative path to it, or to the
    /// default path when it is left empty.
    /// </summary>
    public string wordlistXMLLoadPath;
    /// <summary>
    /// Assigned in Start, so other scripts can reach the list through it only after Start has run.
    /// </summary>
    public static AddWords AddWordsVars;
    /// <summary>
    /// Must equal an element name under the XML root. It also prefixes row object names, and the
    /// values "ChL" and a leading "L" change numbering and popup navigation.
    /// </summary>
    public string LessonNumber;
    /// <summary>
    /// The loop assigns this before comparing names, so when no lesson matches it ends on the
    /// root's last child and no rows are built.
    /// </summary>
    public XmlNode CurrentLesson;
    /// <summary>
    /// Holds a reference to one of the three section lists, not a copy; ShowPopUp and
    /// FindNextWordToPlay compare it by reference.
    /// </summary>
    public List<GameObject> CurrentActiveList;
    public Button wordsBtn;
    public Button generalWordsBtn;
    public Button phrasesBtn;
    /// <summary>
    /// The section button shown as selected by being non-interactable; it is re-enabled when
    /// another section is shown.
    /// </summary>
    private Button currentButtonClicked;
    public GameObject wordContainerPrefab;
    public GameObject titlePrefab;

    #region XML Variables

    private XmlDocument xmlDoc;
    private XmlElement baseNode;
    private int nNodes;

    #endregion

    public float maxAvailableWidthForEnglish = 500;
    public float maxAvailableWidthForGreek = 500;
    public float space = 50f;

    private List<GameObject> Words = new List<GameObject>();
    private List<GameObject> GeneralWords = new List<GameObject>();
    private List<GameObject> Phrases = new List<GameObject>();

    /// <summary>
    /// Rows from any section whose spellingTrapIndexes text is non-empty; the spelling traps button
    /// is enabled only when this has entries.
    /// </summary>
    public List<GameObject> SpellingTraps = new List<GameObject>();
    /// <summary>
    /// All rows in creation order: words, then general words, then phrases. Indexes here line up
    /// with hasPlayedList and currentShowingExampleIndex.
    /// </summary>
    private List<GameObject> AllWords = new List<GameObject>();

    public Sprite favouriteOff;
    public Sprite favouriteOn;
    public GameObject examplePopUp;
    /// <summary>
    /// Index into AllWords of the entry shown in the popup.
    /// </summary>
    private int currentShowingExampleIndex;

    #region PlayAll variables

    public Button PlayAllBtn;
    public Button PauseAllBtn;
    public Button StopAllBtn;
    /// <summary>
    /// Play-all queue. The front row is the one played; FindNextWordToPlay leaves it in place and
    /// RemoveCurrentPlayedSoundFromList drops it.
    /// </summary>
    public List<GameObject> PlayAllList = new List<GameObject>();
    /// <summary>
    /// One flag per AllWords entry, at the same index.
    /// </summary>
    public List<bool> hasPlayedList = new List<bool>();

    #endregion

    public GameObject spellingTrapsPanel;
    public Button spellingTrapsBtn;
    public GameObject rightButtonsPanel;

    #endregion

    public bool playAllClicked;
    public SceneData SD;
    public VocabularySave Save = new VocabularySave();
    public FavouriteSave favouriteSave = new FavouriteSave();
    public ActivityData activityData = new ActivityData();

    void Awake() {
        wordlistXMLLoadPath = string.IsNullOrEmpty(wordlistXMLLoadPath)
            ? MainSettings.Instance.DEFAULT_PATH + "/Assets/tech3Vocabulary.xml"
            : wordlistXMLLoadPath + "/Assets/tech3Vocabulary.xml";
        if (string.IsNullOrEmpty(LessonNumber)) {
            LessonNumber = SaveLoadManager.Instance.lessonID;
        }
    }


    void Start() {
        SD = (SceneData) FindObjectOfType(typeof(SceneData));
        activityData = SD.activityData;
        // Play progress is keyed by lesson ID plus scene ID, while favourites share one key across
        // lessons.
        SaveLoadManager.Instance.Load<VocabularySave>(SD.lessonID + SD.sceneID, Save);
        SaveLoadManager.Instance.Load<FavouriteSave>("FavouriteSave", favouriteSave);
        // Copied so that edits to the working flags do not change the loaded save object before
        // OnDestroy copies them back.
        hasPlayedList = new List<bool>(Save.hasPlayedList);
        AddWordsVars = this;
        xmlDoc = new XmlDocument();
        xmlDoc.Load(wordlistXMLLoadPath);

        baseNode = xmlDoc.DocumentElement;
        nNodes = baseNode.ChildNodes.Count;

        for (int a = 0; a < nNodes; a++) {
            CurrentLesson = baseNode.ChildNodes[a];
            if (baseNode.ChildNodes[a].Name == LessonNumber) {

                // All three sections are built up front, even though only one is shown at a time.
                LoadWords();
                LoadGeneralWords();
                LoadPhrases();

                // The first non-empty section, in the order words, general words, phrases, is
                // shown. If all three are empty, nothing is activated.
                if (CurrentLesson.SelectNodes("word").Count != 0) {
                    ShowWords();
                    break;
                } else if (CurrentLesson.SelectNodes("generalWord").Count != 0) {
                    ShowGeneralWords();
                    break;
                } else if (CurrentLesson.SelectNodes("phrase").Count != 0) {
                    ShowPhrases();
                    break;
                } else {
                    break;
                }
            }
        }

        // Popup buttons are wired once; their handlers act on currentShowingExampleIndex rather
        // than on a captured row.
        examplePopUp.GetComponentInChildren<examplePopup>().favouriteBtn.GetComponent<Button>().onClick.AddListener(OnPopUpFavouriteClick);
        examplePopUp.GetComponentInChildren<examplePopup>().playBtn.GetComponent<Button>().onClick.AddListener(OnPopUpPlayClick);
        examplePopUp.GetComponentInChildren<examplePopup>().nextWord.onClick.AddListener(OnPopUpNextWordClick);
        examplePopUp.GetComponentInChildren<examplePopup>().previousWord.onClick.AddListener(OnPopUpPreviousWordClick);

        // This runs after the load methods so AllWords.Count is known; a restored list is fitted to
        // it when the XML entry count has changed.
        RestoreHasPlayedList();
        
    }

    /// <summary>
    /// Creates one row per "word" element, then sizes this section's columns. Each entry needs
    /// wordEnglish, wordGreek, wordExample and spellingTrapIndexes children, even if they are
    /// empty.
    /// </summary>
    void LoadWords() {
        #region Load Words

        // A section with no entries keeps its button disabled for the whole session.
        if (CurrentLesson.SelectNodes("word").Count == 0) {
            wordsBtn.interactable = false;
        }

        for (int a = 0; a < CurrentLesson.SelectNodes("word").Count; a++) {
            GameObject obj = Instantiate(wordContainerPrefab, transform);
            WordContainer wordContainer = obj.GetComponent<WordContainer>();
            obj.name = LessonNumber + "W" + (a + 1);

            // The loop does not stop at the first match, so several matching favourites set the
            // same state again.
            for (int i = 0; i < favouriteSave.favouriteList.Count; i++) {
                // Favourites are matched on the displayed English text, with literal "\n" sequences
                // turned into line breaks as they were saved, plus the lesson ID.
                if (favouriteSave.favouriteList[i].EnglishWord ==
                    CurrentLesson.SelectNodes("word")[a].SelectSingleNode("wordEnglish").InnerText.Replace("\\n", "\n") &&
                    favouriteSave.favouriteList[i].lesson == SaveLoadManager.Instance.lessonID) {
                    wordContainer.favourite.sprite = favouriteOn;
                    wordContainer.isFavourite = true;
                }
            }

            // For "ChL", numbering starts at 1. Otherwise the first entry gets no number and no
            // favourite or example icons, and later entries are numbered from their index (a=1
            // gives "1.").
            if (LessonNumber == "ChL") {
                wordContainer.wordNumber.text =
                    (a + 1).ToString() + ".";
            } else if (a == 0) {
                wordContainer.wordNumber.text = "";
                wordContainer.favourite.GetComponent<Image>().enabled = false;
                wordContainer.exampleBtn.GetComponent<Image>().enabled = false;
            } else {
                wordContainer.wordNumber.text = a.ToString() + ".";
            }

            // The index text is split on commas, so "2,5" is stored as {"2","5"}. An empty element
            // keeps the row out of SpellingTraps.
            if (CurrentLesson.SelectNodes("word")[a].SelectSingleNode("spellingTrapIndexes").InnerText != "") {
                SpellingTraps.Add(obj);
                wordContainer.spellingTrapIndexes = CurrentLesson.SelectNodes("word")[a].SelectSingleNode("spellingTrapIndexes").InnerText.Split(',');
            }

            wordContainer.wordEnglish.text = CurrentLesson.SelectNodes("word")[a].SelectSingleNode("wordEnglish").InnerText.Replace("\\n", "\n");
            wordContainer.wordGreek.text = CurrentLesson.SelectNodes("word")[a].SelectSingleNode("wordGreek").InnerText.Replace("\\n", "\n");
            wordContainer.exampleText = CurrentLesson.SelectNodes("word")[a].SelectSingleNode("wordExample").InnerText.Replace("\\n", "\n");

            AllWords.Add(obj);
            Words.Add(obj);

        }
        // Sizing reads preferredWidth, so it must run after the row texts are set.
        SetWordPositions(Words);
        #endregion
    }

    void LoadGeneralWords() {
        #region Load General Words

        // The button label switches between singular and plural by count. With zero entries the
        // button is disabled and keeps its existing label.
        if (CurrentLesson.SelectNodes("generalWord").Count == 0) {
            generalWordsBtn.interactable = false;
        } else if (CurrentLesson.SelectNodes("generalWord").Count == 1) {
            generalWordsBtn.GetComponentInChildren<Text>().text = "General word";
        } else {
            generalWordsBtn.GetComponentInChildren<Text>().text = "General words";
        }

        for (int a = 0; a < CurrentLesson.SelectNodes("generalWord").Count; a++) {
            GameObject obj = Instantiate(wordContainerPrefab, transform);
            WordContainer wordContainer = obj.GetComponent<WordContainer>();
            obj.name = LessonNumber + "GW" + (a + 1);

            for (int i = 0; i < favouriteSave.favouriteList.Count; i++) {
                if (favouriteSave.favouriteList[i].EnglishWord ==
                    CurrentLesson.SelectNodes("generalWord")[a].SelectSingleNode("generalWordEnglish").InnerText.Replace("\\n", "\n") &&
                    favouriteSave.favouriteList[i].lesson == SaveLoadManager.Instance.lessonID) {
                    wordContainer.favourite.sprite = favouriteOn;
                    wordContainer.isFavourite = true;
                }
            }

            if (CurrentLesson.SelectNodes("generalWord")[a].SelectSingleNode("spellingTrapIndexes").InnerText != "") {
                SpellingTraps.Add(obj);
                wordContainer.spellingTrapIndexes = CurrentLesson.SelectNodes("generalWord")[a].SelectSingleNode("spellingTrapIndexes").InnerText.Split(',');
            }

            // Numbering continues after the words section. Outside "ChL", 5 word entries are
            // numbered 1 to 4 because the first is unnumbered, so general word a=0 gets "5.".
            // Under "ChL" the words run 1 to 5 and a=0 gets "6.".
            if (CurrentLesson.SelectNodes("word").Count != 0) {
                if (LessonNumber != "ChL") {
                    wordContainer.wordNumber.text = (CurrentLesson.SelectNodes("word").Count + a).ToString() + ".";
                } else {
                    wordContainer.wordNumber.text = (CurrentLesson.SelectNodes("word").Count + a + 1).ToString() + ".";
                }

            } else {
                wordContainer.wordNumber.text = (a + 1).ToString() + ".";
            }
            wordContainer.wordEnglish.text = CurrentLesson.SelectNodes("generalWord")[a].SelectSingleNode("generalWordEnglish").InnerText.Replace("\\n", "\n");
            wordContainer.wordGreek.text = CurrentLesson.SelectNodes("generalWord")[a].SelectSingleNode("generalWordGreek").InnerText.Replace("\\n", "\n");
            wordContainer.exampleText = CurrentLesson.SelectNodes("generalWord")[a].SelectSingleNode("generalWordExample").InnerText.Replace("\\n", "\n");

            AllWords.Add(obj);
            GeneralWords.Add(obj);
        }

        SetWordPositions(GeneralWords);
        #endregion
    }

    void LoadPhrases() {
        #region Load Phrases

        if (CurrentLesson.SelectNodes("phrase").Count == 0) {
            phrasesBtn.interactable = false;
        } else if (CurrentLesson.SelectNodes("phrase").Count == 1) {
            phrasesBtn.GetComponentInChildren<Text>().text = "Phrase";
        } else {
            phrasesBtn.GetComponentInChildren<Text>().text = "Phrases";
        }

        for (int a = 0; a < CurrentLesson.SelectNodes("phrase").Count; a++) {
            GameObject obj = Instantiate(wordContainerPrefab, transform);
            WordContainer wordContainer = obj.GetComponent<WordContainer>();
            obj.name = LessonNumber + "P" + (a + 1);

            for (int i = 0; i < favouriteSave.favouriteList.Count; i++) {
                if (favouriteSave.favouriteList[i].EnglishWord ==
                    CurrentLesson.SelectNodes("phrase")[a].SelectSingleNode("phraseEnglish").InnerText.Replace("\\n", "\n") &&
                    favouriteSave.favouriteList[i].lesson == SaveLoadManager.Instance.lessonID) {
                    wordContainer.favourite.sprite = favouriteOn;
                    wordContainer.isFavourite = true;
                }
            }

            if (CurrentLesson.SelectNodes("phrase")[a].SelectSingleNode("spellingTrapIndexes").InnerText != "") {
                SpellingTraps.Add(obj);
                wordContainer.spellingTrapIndexes = CurrentLesson.SelectNodes("phrase")[a].SelectSingleNode("spellingTrapIndexes").InnerText.Split(',');
            }

            // Phrases are not numbered; each row gets a bullet.
            wordContainer.wordNumber.text = "•";
            wordContainer.wordEnglish.text = CurrentLesson.SelectNodes("phrase")[a].SelectSingleNode("phraseEnglish").InnerText.Replace("\\n", "\n");
            wordContainer.wordGreek.text = CurrentLesson.SelectNodes("phrase")[a].SelectSingleNode("phraseGreek").InnerText.Replace("\\n", "\n");
            wordContainer.exampleText = CurrentLesson.SelectNodes("phrase")[a].SelectSingleNode("phraseExample").InnerText.Replace("\\n", "\n");

            AllWords.Add(obj);
            Phrases.Add(obj);
        }

        SetWordPositions(Phrases);
        #endregion
    }

    /// <summary>
    /// Sizes the English and Greek columns of one section to fit its widest texts, within a total
    /// row budget of 1000. Example: the widest English is 320 and space is 50, so the Greek cap
    /// becomes 630. English rects become 370 wide, and Greek rects become the widest Greek (at most
    /// 630) plus 30. Each row keeps its current height.
    /// </summary>
    private void SetWordPositions(List<GameObject> List) {
        var max = 0f;
        var max2 = 0f;

        foreach (var item in List) {
            if (item.GetComponent<WordContainer>() != null &&
                item.GetComponent<WordContainer>().wordEnglish.preferredWidth > max) {
                // Any English text at or above maxAvailableWidthForEnglish pins the column at that
                // cap, and narrower texts cannot lower it again.
                if (item.GetComponent<WordContainer>().wordEnglish.preferredWidth < maxAvailableWidthForEnglish) {
                    max = item.GetComponent<WordContainer>().wordEnglish.preferredWidth;
                } else {
                    max = maxAvailableWidthForEnglish;
                }
            }
        }

        // The inspector value is overwritten on each call, so the last section sized leaves its
        // own Greek cap here.
        maxAvailableWidthForGreek = 1000 - max - space;
        foreach (var item in List) {
            if (item.GetComponent<WordContainer>() != null &&
                item.GetComponent<WordContainer>().wordGreek.preferredWidth > max2) {
                if (item.GetComponent<WordContainer>().wordGreek.preferredWidth < maxAvailableWidthForGreek) {
                    max2 = item.GetComponent<WordContainer>().wordGreek.preferredWidth;
                } else {
                    max2 = maxAvailableWidthForGreek;
                }
            }
        }

        foreach (var item in List) {
            if (item.GetComponent<WordContainer>() != null) {
                item.GetComponent<WordContainer>().wordEnglish.rectTransform.sizeDelta = new Vector2(max + space,
                    item.GetComponent<WordContainer>().wordEnglish.rectTransform.rect.height);
                item.GetComponent<WordContainer>().wordGreek.rectTransform.sizeDelta = new Vector2(max2 + 30f,
                    item.GetComponent<WordContainer>().wordGreek.rectTransform.rect.height);
            }
        }
    }

    #region Buttons Events

    /// <summary>
    /// Play-all never switches back to the words section, so unlike the other two show methods this
    /// one does not continue a running play-all.
    /// </summary>
    public void ShowWords() {
        EnablePreviousClickedButton();

        currentButtonClicked = wordsBtn;
        wordsBtn.interactable = false;
        CurrentActiveList = Words;
        ActivateCurrentListWords();
    }

    public void ShowGeneralWords() {
        EnablePreviousClickedButton();

        currentButtonClicked = generalWordsBtn;
        generalWordsBtn.interactable = false;
        CurrentActiveList = GeneralWords;
        ActivateCurrentListWords();

        // This branch is reached when play-all moves into this section. The rows were just
        // activated, so layout is rebuilt before FindNextWordToPlay reads their positions to
        // scroll. The queue is empty here, so SetPlayAllList refills it from this section.
        if (playAllClicked) {
            LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
            SetPlayAllList();
            FindNextWordToPlay();
        }
    }

    public void ShowPhrases() {
        EnablePreviousClickedButton();

        currentButtonClicked = phrasesBtn;
        phrasesBtn.interactable = false;
        CurrentActiveList = Phrases;
        ActivateCurrentListWords();

        if (playAllClicked) {
            LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
            SetPlayAllList();
            FindNextWordToPlay();
        }
    }

    /// <summary>
    /// Opening the popup stops audio and cancels play-all. The clicked row's place in AllWords
    /// decides which section to show. Example: with 4 words and 3 general words, index 5 fails
    /// "&lt; 4", passes "&lt; 7" and shows general words.
    /// </summary>
    public void ShowPopUp(GameObject currentWordClicked) {
        PlayOneWord.PlayOneWordVars.ResetPreviousPlayingAudio();
        EmptyPlayAllList();
        playAllClicked = false;
        currentShowingExampleIndex = AllWords.IndexOf(currentWordClicked);

        if (currentShowingExampleIndex < Words.Count) {
            if (CurrentActiveList != Words) {
                ShowWords();
            }
        } else if (currentShowingExampleIndex < Words.Count + GeneralWords.Count) {
            if (CurrentActiveList != GeneralWords) {
                ShowGeneralWords();
            }
        } else {
            if (CurrentActiveList != Phrases) {
                ShowPhrases();
            }
        }
        // For lesson IDs starting with "L", index 1 is the first entry the popup can go back to.
        // For all other IDs it is index 0.
        if (currentShowingExampleIndex == 1 && LessonNumber.Substring(0, 1) == "L" ||
            currentShowingExampleIndex == 0 && LessonNumber.Substring(0, 1) != "L") {
            examplePopUp.GetComponentInChildren<examplePopup>().previousWord.interactable = false;
        } else {
            examplePopUp.GetComponentInChildren<examplePopup>().previousWord.interactable = true;
        }
        // Disabling next at the last AllWords entry keeps the pre-increment in
        // OnPopUpNextWordClick within range.
        if (currentShowingExampleIndex == AllWords.Count - 1) {
            examplePopUp.GetComponentInChildren<examplePopup>().nextWord.interactable = false;

        } else {
            examplePopUp.GetComponentInChildren<examplePopup>().nextWord.interactable = true;
        }
        examplePopUp.SetActive(true);
        examplePopUp.GetComponentInChildren<examplePopup>().number.text =
            currentWordClicked.GetComponent<WordContainer>().wordNumber.text;
        examplePopUp.GetComponentInChildren<examplePopup>().EnglishText.text =
            currentWordClicked.GetComponent<WordContainer>().wordEnglish.text;
        examplePopUp.GetComponentInChildren<examplePopup>().GreekText.text =
            currentWordClicked.GetComponent<WordContainer>().wordGreek.text;
        examplePopUp.GetComponentInChildren<examplePopup>().exampleText.text =
            currentWordClicked.GetComponent<WordContainer>().exampleText;

        if (currentWordClicked.GetComponent<WordContainer>().isFavourite) {
            examplePopUp.GetComponentInChildren<examplePopup>().favouriteBtn.sprite = favouriteOn;
        } else {
            examplePopUp.GetComponentInChildren<examplePopup>().favouriteBtn.sprite = favouriteOff;
        }
    }

    /// <summary>
    /// The popup icon is set from the state before the toggle, and ChangeVocabularyFavouriteValue
    /// then flips the row's state to match.
    /// </summary>
    private void OnPopUpFavouriteClick() {
        GameObject wordClicked = AllWords[currentShowingExampleIndex];
        if (!wordClicked.GetComponentInParent<WordContainer>().isFavourite) {
            examplePopUp.GetComponentInChildren<examplePopup>().favouriteBtn.sprite = favouriteOn;
        } else {
            examplePopUp.GetComponentInChildren<examplePopup>().favouriteBtn.sprite = favouriteOff;
        }
        ChangeVocabularyFavouriteValue(wordClicked);

    }

    public void ChangeIsFavouriteOn() {
        MainSettings.Instance.favouriteIsOn = true;
    }

    /// <summary>
    /// Invoking the row's English text button reuses the same playback path as clicking the row.
    /// </summary>
    private void OnPopUpPlayClick() {
        AllWords[currentShowingExampleIndex].GetComponent<WordContainer>().wordEnglish.GetComponent<Button>().onClick.Invoke();
    }

    private void OnPopUpNextWordClick() {
        PlayOneWord.PlayOneWordVars.ResetPreviousPlayingAudio();
        // The index is moved before ShowPopUp runs, and ShowPopUp switches section if the new
        // entry lies in another one.
        ShowPopUp(AllWords[++currentShowingExampleIndex]);
    }

    private void OnPopUpPreviousWordClick() {
        PlayOneWord.PlayOneWordVars.ResetPreviousPlayingAudio();
        ShowPopUp(AllWords[--currentShowingExampleIndex]);
    }

    /// <summary>
    /// Toggles a row's favourite state and its in-memory favourite entry, matched by displayed
    /// English text and current lesson ID. The text already has line breaks converted, as at load.
    /// On removal, only the first matching entry is removed. Changes reach storage only in
    /// OnDestroy.
    /// </summary>
    public void ChangeVocabularyFavouriteValue(GameObject currentWordClicked) {
        if (currentWordClicked.GetComponentInParent<WordContainer>().isFavourite) {
            currentWordClicked.GetComponent<WordContainer>().favourite.sprite = favouriteOff;
            currentWordClicked.GetComponentInParent<WordContainer>().isFavourite = false;
            for (int i = 0; i < favouriteSave.favouriteList.Count; i++) {
                if (favouriteSave.favouriteList[i].EnglishWord ==
                    currentWordClicked.GetComponent<WordContainer>().wordEnglish.text && favouriteSave.favouriteList[i].lesson == SaveLoadManager.Instance.lessonID
                ) {
                    favouriteSave.favouriteList.RemoveAt(i);
                    return;
                }
            }

        } else {
            currentWordClicked.GetComponent<WordContainer>().favourite.sprite = favouriteOn;
            currentWordClicked.GetComponentInParent<WordContainer>().isFavourite = true;
            FavouriteSaveContainer containerAdd = new FavouriteSaveContainer();
            containerAdd.EnglishWord = currentWordClicked.GetComponent<WordContainer>().wordEnglish.text;
            containerAdd.lesson = SaveLoadManager.Instance.lessonID;
            favouriteSave.favouriteList.Add(containerAdd);
        }
    }

    #endregion

    public void TurnOffPlayAll() {
        playAllClicked = false;
    }

    public void EnablePreviousClickedButton() {
        if (currentButtonClicked != null) {
            currentButtonClicked.interactable = true;
        }
    }

    /// <summary>
    /// Every flag is checked before playing, so a finished pass resets the flags and counts an
    /// attempt. The front row plays through its text button. If it lies below half the viewport
    /// height, the list scrolls to it. Example: y=-800, row height 60, content height 2000 gives 1
    /// - 860/2000 = 0.57.
    /// </summary>
    public void FindNextWordToPlay() {
        CheckIfAllSoundsHasPlayed();
        PlayOneWord.PlayOneWordVars.ResetPreviousPlayingAudio();

        if (PlayAllList.Count != 0) {
            PlayAllList[0].GetComponent<WordContainer>().wordEnglish.GetComponent<Button>().onClick.Invoke();
           
            if (Mathf.Abs(PlayAllList[0].gameObject.transform.localPosition.y) > gameObject.transform.parent.GetComponent<RectTransform>().rect.height / 2f) {
                gameObject.transform.parent.GetComponent<ScrollRect>().verticalNormalizedPosition =1f-
                      (Mathf.Abs(PlayAllList[0].gameObject.transform.localPosition.y) + PlayAllList[0].gameObject.GetComponent<RectTransform>().rect.height) /
                     transform.GetComponent<RectTransform>().rect.height;
            }

        } else {
            // When the queue is empty, play-all moves from words to general words if any exist.
            // Otherwise it moves to phrases unless they are already shown or empty, and in any
            // other case it stops. Example: words with no general words goes straight to phrases.
            if (playAllClicked && CurrentActiveList == Words && GeneralWords.Count != 0) {
                ShowGeneralWords();
            } else if (playAllClicked && CurrentActiveList != Phrases && Phrases.Count != 0) {
                ShowPhrases();
            } else {
                playAllClicked = false;
                EnablePlayAllButton();
            }
        }
    }

    public void RemoveCurrentPlayedSoundFromList() {
        if (PlayAllList.Count != 0) {
            PlayAllList.RemoveAt(0);
        }
    }

    /// <summary>
    /// Clearing the queue also returns the play controls to their idle state.
    /// </summary>
    public void EmptyPlayAllList() {
        PlayAllList.Clear();
        EnablePlayAllButton();
    }

    /// <summary>
    /// An empty flag list also counts as fully played. On completion, every flag is cleared so the
    /// next pass starts fresh, and the attempt is recorded on the shared activity data.
    /// </summary>
    private void CheckIfAllSoundsHasPlayed() {
        bool hasAllCompleted = true;
        foreach (var item in hasPlayedList) {
            if (!item) {
                hasAllCompleted = false;
                break;
            }
        }
        if (hasAllCompleted) {
            for (int i = 0; i < hasPlayedList.Count; i++) {
                hasPlayedList[i] = false;
            }

            activityData.attempts++;
            activityData.isCompleted = true;
        }
    }

    /// <summary>
    /// A row not in AllWords changes nothing. hasPlayedList must be at least as long as AllWords,
    /// which RestoreHasPlayedList ensures after loading.
    /// </summary>
    public void SetCurrentWordHasPlayed(GameObject currentPlayedWord) {
        for (int i = 0; i < AllWords.Count; i++) {
            if (currentPlayedWord == AllWords[i]) {
                hasPlayedList[i] = true;
            }
        }
    }

    /// <summary>
    /// Fits saved flags to the current entry count. Example: with 10 entries, 12 saved flags lose
    /// the last 2, and 8 saved flags gain two false values.
    /// </summary>
    private void RestoreHasPlayedList() {
        if (hasPlayedList.Count > AllWords.Count) {
            hasPlayedList.RemoveRange(AllWords.Count, hasPlayedList.Count - AllWords.Count);
        }
        for (int i = hasPlayedList.Count; i < AllWords.Count; i++) {
            hasPlayedList.Add(false);
        }
    }

    private void EnablePlayAllButton() {
        PlayAllBtn.gameObject.SetActive(true);
        StopAllBtn.interactable = false;
        PauseAllBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// The queue is copied only when empty, so resuming keeps the remaining entries. Copying keeps
    /// removals from altering the section list itself.
    /// </summary>
    public void SetPlayAllList() {
        playAllClicked = true;
        gameObject.transform.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
        if (PlayAllList.Count == 0) {
            PlayAllList = new List<GameObject>(CurrentActiveList);
        }
    }

    /// <summary>
    /// Stops spelling-trap and word audio, scrolls to the top, and clears the queue only outside
    /// play-all. It then hides every child of this object and shows only the rows of the current
    /// section.
    /// </summary>
    void ActivateCurrentListWords() {
        if (SpellingTrapsScript.Instance) {
            SpellingTrapsScript.Instance.ResetPreviousPlayingSpellingTrap();
        }
        gameObject.transform.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
        SetSpellingTrapsBtnState();
        rightButtonsPanel.SetActive(true);
        PlayOneWord.PlayOneWordVars.ResetPreviousPlayingAudio();
        if (!playAllClicked) {
            EmptyPlayAllList();
        }

        foreach (Transform item in transform) {
            item.gameObject.SetActive(false);
        }

        foreach (var item in CurrentActiveList) {
            item.gameObject.SetActive(true);
        }
    }

    private void SetSpellingTrapsBtnState() {
        // The spelling traps panel is closed whenever a section is shown.
        spellingTrapsPanel.SetActive(false);
        if (SpellingTraps.Count == 0) {
            spellingTrapsBtn.interactable = false;
        } else {
            spellingTrapsBtn.interactable = true;
        }
    }

    /// <summary>
    /// Play flags are written only when the scene allows saving, but favourites are always written,
    /// through Storage rather than SaveLoadManager.
    /// </summary>
    void OnDestroy() {
        Save.hasPlayedList = new List<bool>(hasPlayedList);
        if (SD.enableSave) {
            SaveLoadManager.Instance.Save<VocabularySave>(SD.lessonID + SD.sceneID, Save);
        }

        
        Storage.Instance.SaveData<FavouriteSave>("FavouriteSave", favouriteSave);
    }  
}
