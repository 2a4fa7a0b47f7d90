/*
 * Builds the vocabulary screen from an XML word list. Every word, general word and phrase of every
 * lesson becomes a hidden copy of WordIndexPrefab under this object, and the screen then shows a
 * filtered subset of them. Awake resolves the file path, publishes the static AddWordsWordListVars
 * used by the button scripts, and loads saved favourites. Start parses the XML, creates the
 * entries, marks favourites and picks the category. CurrentSelectedCategoryList is the shared
 * working set: every filter method (lesson, all, search, first letter) hides and shows entries
 * from it. Favourites are matched by English text plus lesson name and are written back to storage
 * in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using lib;

public class AddWordsWordList : MonoBehaviour
{
    //Αυτή η ρύθμιση περιέχει την διαδρομή για το αρχείο word lists που ονομάζεται "tech3Vocabulary.xml". Τροποποιήστε το με την τοποθεσία του αρχείου wordlist.
    //This setting contains the path of the word lists file which is called "tech3Vocabulary.xml". Modify it with the location of the wordlist file.
    public string wordlistXMLLoadPath;
    /// <summary>
    /// Static handle set in Awake; ChooseLesson, ChooseLetterButton, ChooseLetterPanel and
    /// FavouriteClick all reach this screen through it, so only one instance should be live.
    /// </summary>
    public static AddWordsWordList AddWordsWordListVars;
    public string XMLLoadPath;
    /// <summary>
    /// Decides both the displayed text of each entry and the sort key used by SortList;
    /// ChooseLetterPanel reads it to build Latin or Greek letter buttons.
    /// </summary>
    public bool EnglishToGreek = true;
    public GameObject WordIndexPrefab;
    public Text translation;
    public Text example;
    public Scrollbar myScrollbar;
    public Sprite favouriteOff, favouriteOn;
    bool isFavouriteOn = false;

    public Button ChangeLanguageBtn;
    public Sprite GreekFlag, EnglishFlag;
    bool WordsSelected = true;
    public Sprite starListOn, starListOff;
    public Button starListBtn;

    /// <summary>
    /// Every created entry across words, general words and phrases; only this list is sorted, and
    /// its order sets the sibling order under this transform.
    /// </summary>
    List<GameObject> WordListContent = new List<GameObject>();
    List<GameObject> ListOfWords = new List<GameObject>();
    List<GameObject> ListOfPhrases = new List<GameObject>();
    public List<GameObject> ListOfFavourites = new List<GameObject>();
    /// <summary>
    /// A copy of ListOfWords, ListOfPhrases or ListOfFavourites, never the list itself, so later
    /// adds to or removals from those lists do not show up here until it is rebuilt.
    /// </summary>
    public List<GameObject> CurrentSelectedCategoryList = new List<GameObject>();
    public FavouriteSave favouriteSave = new FavouriteSave();

    public string LessonNumber;
    //τρέχον lesson
    XmlNode CurrentLesson;

    XmlDocument xmlDoc;

    XmlElement baseNode;

    /// <summary>
    /// Number of lesson nodes directly under the XML root, cached in Start before
    /// LoadAllWordsAndPhrases loops over them.
    /// </summary>
    int nNodes;

    public Button showAllWordsButton;
    public Button SwitchBetweenWordsAndPhrasesButton;
    public InputField SearchWord;
    bool ShowAllWordsClicked = false;
    public GameObject audioClipsContainer;
    public GameObject starList, vocabularyList;

    void Awake()
    {
        // The file name is appended to whichever base is used, so the inspector value must be the
        // folder that contains Assets, not the file path itself; an empty value falls back to
        // MainSettings.DEFAULT_PATH.
        wordlistXMLLoadPath = string.IsNullOrEmpty(wordlistXMLLoadPath) ? (MainSettings.Instance.DEFAULT_PATH + "/Assets/tech3Vocabulary.xml") : (wordlistXMLLoadPath + "/Assets/tech3Vocabulary.xml");
        AddWordsWordListVars = this;
        // audioClipsContainer stays null until this coroutine's asynchronous load finishes.
        StartCoroutine(loadAudioClips());
        // An inspector value takes precedence; only an empty one is replaced by the lesson id held
        // in SaveLoadManager.
        if (string.IsNullOrEmpty(LessonNumber))
        {
            LessonNumber = SaveLoadManager.Instance.lessonID;
        }
        // Favourites must be loaded here, before Start, because LoadAllWordsAndPhrases marks
        // entries by comparing against favouriteSave.favouriteList.
        SaveLoadManager.Instance.Load<FavouriteSave>("FavouriteSave", favouriteSave);
    }

    IEnumerator loadAudioClips()
    {
        yield return AssetBundleLoader.Instance.loadAssetAsync("AudioClipsContainer", "Assets/assets");
        audioClipsContainer = AssetBundleLoader.Instance.loadedAsset;
    }

    //χρησιμοποιήστε το awake για να πάρει τα στοιχεία και το start για να τα φορτώσει
    void Start()
    {
        translation.text = "";
        example.text = "";
        xmlDoc = new XmlDocument();
        // With no resolver, XmlDocument does not fetch external resources such as DTDs or external
        // entities while loading.
        xmlDoc.XmlResolver = null;
        //Load the contents of the XMLfile

        xmlDoc.Load(wordlistXMLLoadPath);
        //Get the root element of the XML file

        baseNode = xmlDoc.DocumentElement;

        nNodes = baseNode.ChildNodes.Count;
        LoadAllWordsAndPhrases();
        // When favourite mode was requested on entry, the screen starts on the favourites list
        // showing every lesson instead of only LessonNumber.
        if (MainSettings.Instance.favouriteIsOn)
        {
            ShowAllWordsClicked = true;
            isFavouriteOn = true;
        }
        SetCurrentSelectedCategoryList();
    }
    /// <summary>
    /// Clearing the shared flag means the next visit to this screen opens in normal mode unless
    /// something sets it again.
    /// </summary>
    void OnDisable()
    {
        MainSettings.Instance.favouriteIsOn = false;
    }

    /// <summary>
    /// Each child of the XML root is a lesson whose element name, such as "L12" or "CT2", becomes
    /// the entry's lessonNumberString. The word, generalWord and phrase children are read from
    /// their English, Greek and Example subelements. In each, a literal backslash-n sequence is
    /// turned into a real newline.
    /// </summary>
    public void LoadAllWordsAndPhrases()
    {
        //loop through each node
        for (int i = 0; i < nNodes; i++)
        {
            CurrentLesson = baseNode.ChildNodes[i];

            int j;
            // For every lesson node not named "ChL", the loop starts at index 1, so its first word
            // element gets no entry.
            if (CurrentLesson.Name == "ChL")
            {
                j = 0;
            }
            else
            {
                j = 1;
            }
            for (int k = j; k < CurrentLesson.SelectNodes("word").Count; k++)
            {
                GameObject entry = Instantiate(WordIndexPrefab, transform);
                entry.SetActive(false);
                WordListIndex entryScript = entry.GetComponent<WordListIndex>();
                // Object name is lesson name, a category tag (W, GW or P) and a one-based index,
                // e.g. "L3W2" for the second word element of L3.
                entry.name = CurrentLesson.Name + "W" + (k + 1);
                // A saved favourite matches when its English text equals the converted English
                // text and its lesson equals this node's name. Each match adds the entry to
                // ListOfFavourites again.
                for (int h = 0; h < favouriteSave.favouriteList.Count; h++)
                {
                    if (favouriteSave.favouriteList[h].EnglishWord == CurrentLesson.SelectNodes("word")[k].SelectSingleNode("wordEnglish").InnerText.Replace("\\n", "\n") && favouriteSave.favouriteList[h].lesson == CurrentLesson.Name)
                    {
                        entryScript.favourite.sprite = favouriteOn;
                        entryScript.isFavourite = true;
                        ListOfFavourites.Add(entry);
                    }
                }
                entryScript.English = (CurrentLesson.SelectNodes("word")[k].SelectSingleNode("wordEnglish").InnerText).Replace("\\n", "\n");
                entryScript.Greek = (CurrentLesson.SelectNodes("word")[k].SelectSingleNode("wordGreek").InnerText).Replace("\\n", "\n");
                entryScript.example = (CurrentLesson.SelectNodes("word")[k].SelectSingleNode("wordExample").InnerText).Replace("\\n", "\n");
                // A lesson name starting with L drops that letter for the label, e.g. "L12" shows
                // "12"; any other name, such as "CT2", is shown whole.
                if (CurrentLesson.Name[0] == 'L')
                {
                    entry.GetComponent<WordListIndex>().lessonNumber.text = CurrentLesson.Name.Substring(1, (CurrentLesson.Name.Length) - 1);
                }
                else//ct loipon
                {
                    entry.GetComponent<WordListIndex>().lessonNumber.text = CurrentLesson.Name.Substring(0, (CurrentLesson.Name.Length));
                }
                // lessonNumberString keeps the raw element name; lesson filtering and favourite
                // matching both compare against it, not against the label.
                entry.GetComponent<WordListIndex>().lessonNumberString = CurrentLesson.Name;
                WordListContent.Add(entry);
                ListOfWords.Add(entry);
            }

            // General words go into ListOfWords alongside ordinary words, so the Words category
            // shows both.
            for (int l = 0; l < CurrentLesson.SelectNodes("generalWord").Count; l++)
            {
                GameObject entry = Instantiate(WordIndexPrefab, transform);
                entry.SetActive(false);
                WordListIndex entryScript = entry.GetComponent<WordListIndex>();
                entry.name = CurrentLesson.Name + "GW" + (l + 1);
                for (int h = 0; h < favouriteSave.favouriteList.Count; h++)
                {
                    if (favouriteSave.favouriteList[h].EnglishWord == CurrentLesson.SelectNodes("generalWord")[l].SelectSingleNode("generalWordEnglish").InnerText.Replace("\\n", "\n") && favouriteSave.favouriteList[h].lesson == CurrentLesson.Name)
                    {
                        entryScript.favourite.sprite = favouriteOn;
                        entryScript.isFavourite = true;
                        ListOfFavourites.Add(entry);
                    }
                }
                entryScript.English = (CurrentLesson.SelectNodes("generalWord")[l].SelectSingleNode("generalWordEnglish").InnerText).Replace("\\n", "\n");
                entryScript.Greek = (CurrentLesson.SelectNodes("generalWord")[l].SelectSingleNode("generalWordGreek").InnerText).Replace("\\n", "\n");
                entryScript.example = (CurrentLesson.SelectNodes("generalWord")[l].SelectSingleNode("generalWordExample").InnerText).Replace("\\n", "\n");
                if (CurrentLesson.Name[0] == 'L')
                {
                    entry.GetComponent<WordListIndex>().lessonNumber.text = CurrentLesson.Name.Substring(1, (CurrentLesson.Name.Length) - 1);
                }
                else//ct loipon
                {
                    entry.GetComponent<WordListIndex>().lessonNumber.text = CurrentLesson.Name.Substring(0, (CurrentLesson.Name.Length));
                }
                entry.GetComponent<WordListIndex>().lessonNumberString = CurrentLesson.Name;
                // For names starting with C, the label keeps everything after the first two
                // characters behind a "GT" prefix, e.g. "CT3" becomes "GT3". This overrides the
                // label set just above.
                if (CurrentLesson.Name[0] == 'C')
                {
                    entry.GetComponent<WordListIndex>().lessonNumber.text = "GT" + CurrentLesson.Name.Substring(2, (CurrentLesson.Name.Length) - 2);
                }
                WordListContent.Add(entry);
                ListOfWords.Add(entry);
            }

            for (int l = 0; l < CurrentLesson.SelectNodes("phrase").Count; l++)
            {
                GameObject entry = Instantiate(WordIndexPrefab, transform);
                entry.SetActive(false);
                WordListIndex entryScript = entry.GetComponent<WordListIndex>();
                entry.name = CurrentLesson.Name + "P" + (l + 1);
                for (int h = 0; h < favouriteSave.favouriteList.Count; h++)
                {
                    if (favouriteSave.favouriteList[h].EnglishWord == CurrentLesson.SelectNodes("phrase")[l].SelectSingleNode("phraseEnglish").InnerText.Replace("\\n", "\n") && favouriteSave.favouriteList[h].lesson == CurrentLesson.Name)
                    {
                        entryScript.favourite.sprite = favouriteOn;
                        entryScript.isFavourite = true;
                        ListOfFavourites.Add(entry);
                    }
                }
                entryScript.English = (CurrentLesson.SelectNodes("phrase")[l].SelectSingleNode("phraseEnglish").InnerText).Replace("\\n", "\n");
                entryScript.Greek = (CurrentLesson.SelectNodes("phrase")[l].SelectSingleNode("phraseGreek").InnerText).Replace("\\n", "\n");
                entryScript.example = (CurrentLesson.SelectNodes("phrase")[l].SelectSingleNode("phraseExample").InnerText).Replace("\\n", "\n");
                if (CurrentLesson.Name[0] == 'L')
                {
                    entry.GetComponent<WordListIndex>().lessonNumber.text = CurrentLesson.Name.Substring(1, (CurrentLesson.Name.Length) - 1);
                }
                else//ct loipon
                {
                    entry.GetComponent<WordListIndex>().lessonNumber.text = CurrentLesson.Name.Substring(0, (CurrentLesson.Name.Length));
                }
                entry.GetComponent<WordListIndex>().lessonNumberString = CurrentLesson.Name;
                WordListContent.Add(entry);
                // Phrases go only to ListOfPhrases, which is what the Phrases category shows.
                ListOfPhrases.Add(entry);
            }
        }
        // Sorting once all lessons are loaded puts the entries in alphabetical order by the
        // current language before anything is shown.
        SortList();
    }
    /// <summary>
    /// Flips the favourite state of the clicked entry, swaps its star sprite and keeps
    /// ListOfFavourites and favouriteSave in step. The saved record is the English text plus raw
    /// lesson name; on removal only the first matching record is deleted. The visible list is not
    /// refreshed here, so an unstarred entry stays shown until the next filter call rebuilds
    /// CurrentSelectedCategoryList.
    /// </summary>
    public void ChangeFavouriteValue(GameObject currentWordClicked)
    {
        if (currentWordClicked.GetComponentInParent<WordListIndex>().isFavourite == true)
        {
            currentWordClicked.GetComponent<WordListIndex>().favourite.sprite = favouriteOff;
            currentWordClicked.GetComponentInParent<WordListIndex>().isFavourite = false;
            ListOfFavourites.Remove(currentWordClicked);
            for (int i = 0; i < favouriteSave.favouriteList.Count; i++)
            {
                if (favouriteSave.favouriteList[i].EnglishWord == currentWordClicked.GetComponent<WordListIndex>().English && favouriteSave.favouriteList[i].lesson == currentWordClicked.GetComponent<WordListIndex>().lessonNumberString)
                {
                    favouriteSave.favouriteList.RemoveAt(i);
                    break;
                }
            }
        }
        else
        {
            currentWordClicked.GetComponent<WordListIndex>().favourite.sprite = favouriteOn;
            currentWordClicked.GetComponentInParent<WordListIndex>().isFavourite = true;
            ListOfFavourites.Add(currentWordClicked);
            FavouriteSaveContainer saveContainer = new FavouriteSaveContainer();
            saveContainer.EnglishWord = currentWordClicked.GetComponent<WordListIndex>().English;
            saveContainer.lesson = currentWordClicked.GetComponent<WordListIndex>().lessonNumberString;
            favouriteSave.favouriteList.Add(saveContainer);
        }
    }
    /// <summary>
    /// Reorders WordListContent by English or Greek text and then sets each entry's sibling index
    /// to its position. The layout under this transform shows them in that order, e.g. "apple",
    /// "bus", "cat" become siblings 0, 1, 2.
    /// </summary>
    void SortList()
    {
        if (EnglishToGreek)
        {
            WordListContent = WordListContent.OrderBy(s => s.GetComponent<WordListIndex>().English).ToList<GameObject>();
        }
        else
        {
            WordListContent = WordListContent.OrderBy(s => s.GetComponent<WordListIndex>().Greek).ToList<GameObject>();
        }

        for (int i = 0; i < WordListContent.Count; i++)
        {
            WordListContent[i].transform.SetSiblingIndex(i);
        }
    }
    /// <summary>
    /// Applies the current mode flags: favourites or words/phrases, and language. It picks which
    /// container is visible, rebuilds CurrentSelectedCategoryList and rewrites each entry's Word
    /// text. It then re-runs either the all-lessons or the current-lesson filter.
    /// </summary>
    void SetCurrentSelectedCategoryList()
    {
        // Words/Phrases switching is disabled in favourite mode because favourites mix both
        // categories.
        SwitchBetweenWordsAndPhrasesButton.interactable = !isFavouriteOn;
        if (!isFavouriteOn)
        {
            vocabularyList.SetActive(true);
            starList.SetActive(false);
            starListBtn.image.sprite = starListOff;
            if (WordsSelected)
            {
                CurrentSelectedCategoryList = new List<GameObject>(ListOfWords);
            }
            else
            {
                CurrentSelectedCategoryList = new List<GameObject>(ListOfPhrases);
            }
        }
        else
        {
            vocabularyList.SetActive(false);
            starList.SetActive(true);
            starListBtn.image.sprite = starListOn;
            CurrentSelectedCategoryList = new List<GameObject>(ListOfFavourites);
        }
        if (EnglishToGreek)
        {
            ChangeLanguageBtn.image.sprite = GreekFlag;
        }
        else
        {
            ChangeLanguageBtn.image.sprite = EnglishFlag;
        }
        // Only entries in the current category get their Word text rewritten; the others keep the
        // previous language until they become current again.
        for (int i = 0; i < CurrentSelectedCategoryList.Count; i++)
        {
            if (EnglishToGreek)
            {
                CurrentSelectedCategoryList[i].GetComponent<WordListIndex>().Word.text = CurrentSelectedCategoryList[i].GetComponent<WordListIndex>().English;
            }
            else
            {
                CurrentSelectedCategoryList[i].GetComponent<WordListIndex>().Word.text = CurrentSelectedCategoryList[i].GetComponent<WordListIndex>().Greek;
            }
        }
        if (ShowAllWordsClicked)
        {
            ShowAllWords();
        }
        else
        {
            ShowCurrentLessonWords(LessonNumber);
        }
    }
    /// <summary>
    /// Shows every entry of the current category regardless of lesson, resets search and selection,
    /// and records ShowAllWordsClicked. Later search and letter filters read that flag to skip the
    /// lesson check.
    /// </summary>
    public void ShowAllWords()
    {
        // Hiding must happen before the list is replaced from ListOfFavourites, since
        // DisableAllChildren only hides what is in CurrentSelectedCategoryList.
        DisableAllChildren();
        if (isFavouriteOn)
        {
            CurrentSelectedCategoryList = new List<GameObject>(ListOfFavourites);
        }
        SearchWord.text = "";
        ClearCurrentClickedWord();
        // The Show All button is disabled while all lessons are already shown;
        // ShowCurrentLessonWords and ShowWordsStartingFrom enable it again.
        showAllWordsButton.interactable = false;
        ShowAllWordsClicked = true;
        for (int i = 0; i < CurrentSelectedCategoryList.Count; i++)
        {
            CurrentSelectedCategoryList[i].SetActive(true);
        }
    }

    /// <summary>
    /// Shows only entries whose raw lesson name equals currentLesson (e.g. "L5" or "CT1", as sent
    /// by ChooseLesson) and stores it as LessonNumber. Search and letter filters then keep to that
    /// lesson.
    /// </summary>
    public void ShowCurrentLessonWords(string currentLesson)
    {
        DisableAllChildren();
        if (isFavouriteOn)
        {
            CurrentSelectedCategoryList = new List<GameObject>(ListOfFavourites);
        }
        SearchWord.text = "";
        ClearCurrentClickedWord();
        LessonNumber = currentLesson;
        foreach (GameObject wordIndex in CurrentSelectedCategoryList)
        {
            if (wordIndex.GetComponent<WordListIndex>().lessonNumberString == currentLesson)
            {
                wordIndex.SetActive(true);
            }
            else
            {
                wordIndex.SetActive(false);
            }
        }
        showAllWordsButton.interactable = true;
        ShowAllWordsClicked = false;
    }
    /// <summary>
    /// Hides only the entries in CurrentSelectedCategoryList, so callers run it before swapping
    /// that list to hide what was on screen.
    /// </summary>
    void DisableAllChildren()
    {
        foreach (GameObject wordIndex in CurrentSelectedCategoryList)
        {
            wordIndex.SetActive(false);
        }
    }
    /// <summary>
    /// Resets the scrollbar to value 1, empties the translation and example texts and clears the
    /// previously clicked entry.
    /// </summary>
    void ClearCurrentClickedWord()
    {
        myScrollbar.value = 1;
        translation.text = "";
        example.text = "";
        WordListIndex.WordListIndexVars.ResetPreviousClickedWord();
    }
    /// <summary>
    /// Case-insensitive substring match on each entry's displayed Word text, limited to
    /// LessonNumber unless all lessons are shown. An empty search box matches every entry in scope.
    /// </summary>
    public void SearchWordsFunction()
    {
        DisableAllChildren();
        if (isFavouriteOn)
        {
            CurrentSelectedCategoryList = new List<GameObject>(ListOfFavourites);
        }
        ClearCurrentClickedWord();
        foreach (GameObject wordIndex in CurrentSelectedCategoryList)
        {
            if (wordIndex.GetComponent<WordListIndex>().Word.text.ToUpper().Contains(SearchWord.text.ToUpper()) && (wordIndex.GetComponent<WordListIndex>().lessonNumberString == LessonNumber || ShowAllWordsClicked))
            {
                wordIndex.SetActive(true);
            }
            else
            {
                wordIndex.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Shows entries whose displayed text begins with the given uppercase letter, within
    /// LessonNumber unless all lessons are shown. A leading "(" is skipped so the letter after it
    /// is used. Greek accented capitals count as their plain vowel, e.g. a word starting with Ά
    /// appears under Α.
    /// </summary>
    public void ShowWordsStartingFrom(char firstLetterOfWord)
    {
        DisableAllChildren();
        if (isFavouriteOn)
        {
            CurrentSelectedCategoryList = new List<GameObject>(ListOfFavourites);
        }
        SearchWord.text = "";
        ClearCurrentClickedWord();
        showAllWordsButton.interactable = true;
        foreach (GameObject wordIndex in CurrentSelectedCategoryList)
        {
            //wordIndex defined as gameobject to become prefabwordgameobjet
            char firstChar = char.ToUpper(wordIndex.GetComponent<WordListIndex>().Word.text[0]);
            if (firstChar == '(')
            {
                firstChar = char.ToUpper(wordIndex.GetComponent<WordListIndex>().Word.text[1]);
            }
            if ((firstChar == firstLetterOfWord || (firstLetterOfWord == 'Α' && firstChar == 'Ά') || (firstLetterOfWord == 'Ε' && firstChar == 'Έ') ||
               (firstLetterOfWord == 'Η' && firstChar == 'Ή') || (firstLetterOfWord == 'Ι' && firstChar == 'Ί') ||
                (firstLetterOfWord == 'Ο' && firstChar == 'Ό') || (firstLetterOfWord == 'Υ' && firstChar == 'Ύ') || (firstLetterOfWord == 'Ω' && firstChar == 'Ώ'))
                && (wordIndex.GetComponent<WordListIndex>().lessonNumberString == LessonNumber || ShowAllWordsClicked))
            {
                wordIndex.SetActive(true);
            }
            else
            {
                wordIndex.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Toggles favourite mode. Hiding comes first so the old list is cleared before
    /// SetCurrentSelectedCategoryList swaps it. The final search re-applies any text still in the
    /// search box to the new list.
    /// </summary>
    public void FavouriteClick()
    {
        isFavouriteOn = !isFavouriteOn;
        DisableAllChildren();
        ClearCurrentClickedWord();
        SetCurrentSelectedCategoryList();
        SearchWordsFunction();
    }
    /// <summary>
    /// SetCurrentSelectedCategoryList rewrites labels and re-filters for the new language; SortList
    /// then reorders siblings by the new language's text.
    /// </summary>
    public void ChangeLanguageClick()
    {
        DisableAllChildren();
        ClearCurrentClickedWord();
        EnglishToGreek = !EnglishToGreek;
        SearchWord.text = "";
        SetCurrentSelectedCategoryList();
        SortList();
    }
    /// <summary>
    /// The button label names the category the next click will switch to: "Phrases" while words are
    /// shown, "Words" while phrases are shown.
    /// </summary>
    public void SwitchBetweenWordsAndPhrases()
    {
        DisableAllChildren();
        WordsSelected = !WordsSelected;
        SetCurrentSelectedCategoryList();
        SearchWord.text = "";
        if (WordsSelected)
        {
            SwitchBetweenWordsAndPhrasesButton.GetComponentInChildren<Text>().text = "Phrases";
        }
        else
        {
            SwitchBetweenWordsAndPhrasesButton.GetComponentInChildren<Text>().text = "Words";
        }
    }
    /// <summary>
    /// Persists the favourite records, including changes made through ChangeFavouriteValue, when
    /// this object is destroyed.
    /// </summary>
    void OnDestroy()
    {
        Storage.Instance.SaveData<FavouriteSave>("FavouriteSave", favouriteSave);
    }
}
