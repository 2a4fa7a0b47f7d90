/*
 * Exercises the word list scene through its UI. The constructor sets up the loader and save
 * managers, registers BuildScene for the WordList scene and empty scenes for LessonMenu and
 * Vocabulary, then opens lesson L1. BuildScene wires an AddWordsWordList to named buttons, a
 * search field, an entry prefab and two inactive panels of generated lesson and letter buttons, so
 * tests can drive everything by GameObject name. Each test clicks by name, reads the list back
 * through Shown, and ends by requiring Host.Errors to be empty.
 */
using System.Linq;
using lib;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class WordListTests : EngineTest
    {
        /// <summary>
        /// Shared by the favourite and star list fields, so tests read a star's or button's state
        /// from the sprite name, "on" or "off".
        /// </summary>
        static readonly Sprite On = new Sprite { name = "on" }, Off = new Sprite { name = "off" };

        /// <summary>The word list scene, opened from a lesson on the shipped XML and clips.</summary>
        public WordListTests()
        {
            // CreateManagers returns the asset bundle loader; the save manager goes on its
            // GameObject, and Open later sets the lesson through SaveLoadManager.Instance.
            AssetBundleLoader loader = AssetBundleTests.CreateManagers();
            loader.gameObject.AddComponent<SaveLoadManager>();
            loader.LessonBundlePath = "Assets/assets";
            // Loading a scene by name calls these builders; LessonMenu and Vocabulary build
            // nothing, so where back leads can be checked by the active scene name alone.
            Host.Scenes["WordList"] = BuildScene;
            Host.Scenes["Vocabulary"] = Host.Scenes["LessonMenu"] = () => { };
            Open("L1");
        }

        /// <summary>
        /// Sets the lesson before the scene loads so the list starts on it, then advances so the
        /// load completes before any assertion; the favourites test calls it again to reopen the
        /// scene on another lesson.
        /// </summary>
        static void Open(string lesson)
        {
            SaveLoadManager.Instance.lessonID = lesson;
            AssetBundleLoader.Instance.loadScene("WordList", "Assets/assets");
            Host.Advance(2);
        }

        static void BuildScene()
        {
            Transform canvas = UI("Canvas", null, typeof(Canvas)).transform;
            // Generated entries are children of Content, where Shown reads them, and the clip test
            // reads its AudioSource.
            GameObject content = UI("Content", canvas, typeof(AudioSource), typeof(AddWordsWordList));
            var list = content.GetComponent<AddWordsWordList>();
            list.favouriteOn = On;
            list.favouriteOff = Off;
            list.starListOn = On;
            list.starListOff = Off;
            // The language button shows one of these flags; after switching to Greek the test
            // expects the "english" one, the language a click switches back to.
            list.GreekFlag = new Sprite { name = "greek" };
            list.EnglishFlag = new Sprite { name = "english" };
            list.translation = UI("Translation", canvas, typeof(Text)).GetComponent<Text>();
            list.example = UI("Example", canvas, typeof(Text)).GetComponent<Text>();
            list.myScrollbar = UI("Scrollbar", canvas, typeof(Scrollbar)).GetComponent<Scrollbar>();
            list.starList = UI("StarList", canvas);
            list.vocabularyList = UI("VocabularyList", canvas);
            // Each button gets a Label child named after it, such as "WordsPhrasesLabel", which
            // the first test reads.
            list.ChangeLanguageBtn = Button("Language", canvas, list.ChangeLanguageClick);
            list.starListBtn = Button("Favourites", canvas, list.FavouriteClick);
            list.showAllWordsButton = Button("ShowAll", canvas, list.ShowAllWords);
            list.SwitchBetweenWordsAndPhrasesButton = Button("WordsPhrases", canvas, list.SwitchBetweenWordsAndPhrases);
            list.SearchWord = UI("Search", canvas, typeof(InputField)).GetComponent<InputField>();
            // Every change to the field's text reruns the search.
            list.SearchWord.onValueChanged.AddListener(_ => list.SearchWordsFunction());
            UI("Back", canvas, typeof(ToBack));

            // Each word becomes a copy of this entry; tests find entries by GameObject name, such
            // as L2W2, which stays the same after the language switch, and click the Star child to
            // toggle the favourite.
            GameObject entry = Host.Prefab("Entry", typeof(RectTransform), typeof(Image), typeof(Button), typeof(WordListIndex));
            var index = entry.GetComponent<WordListIndex>();
            index.lessonNumber = UI("Number", entry.transform, typeof(Text)).GetComponent<Text>();
            index.Word = UI("Word", entry.transform, typeof(Text)).GetComponent<Text>();
            index.favourite = UI("Star", entry.transform, typeof(Image), typeof(Button), typeof(FavouriteClick)).GetComponent<Image>();
            list.WordIndexPrefab = entry;

            // The lessons panel fills with ChooseLesson buttons and the letters panel with
            // ChooseLetterButton ones, each labelled through the Label child that Prefab adds.
            Panel("Lessons", canvas, typeof(ChooseLessonPanel)).GetComponent<ChooseLessonPanel>().ChooseLessonButton = Prefab<ChooseLesson>();
            Panel("Letters", canvas, typeof(ChooseLetterPanel)).GetComponent<ChooseLetterPanel>().ChooseLetterButton = Prefab<ChooseLetterButton>();
        }

        /// <summary>An inactive panel of generated buttons, and the button that opens it.</summary>
        static GameObject Panel(string name, Transform canvas, System.Type panel)
        {
            GameObject go = UI(name + "Panel", canvas, panel);
            // GameObject.Find skips inactive objects, so tests click the opener button before
            // finding "LessonsPanel" or "LettersPanel".
            go.SetActive(false);
            Button(name, canvas, () => go.SetActive(true));
            return go;
        }

        /// <summary>
        /// Builds a generated-button template named after T, with a Text child that tests read
        /// through GetComponentInChildren, as with "Guided Tour 6".
        /// </summary>
        static GameObject Prefab<T>()
        {
            GameObject prefab = Host.Prefab(typeof(T).Name, typeof(RectTransform), typeof(Image), typeof(Button), typeof(T));
            UI("Label", prefab.transform, typeof(Text));
            return prefab;
        }

        static Button Button(string name, Transform parent, UnityEngine.Events.UnityAction onClick)
        {
            var button = UI(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
            // Pointing the button at its own Image lets tests read the sprite it shows, as with
            // the Language flag and the Favourites star.
            button.image = button.GetComponent<Image>();
            UI(name + "Label", button.transform, typeof(Text));
            button.onClick.AddListener(onClick);
            return button;
        }

        static Transform Content => GameObject.Find("Content").transform;

        /// <summary>
        /// Lists the active entries under Content in sibling order as "lesson word" joined by "|";
        /// hidden entries are skipped and no visible entry gives "". Lesson L2 with both words
        /// showing gives "2 browser|2 download".
        /// </summary>
        static string Shown => string.Join("|", Content.Cast<Transform>().Where(t => t.gameObject.activeSelf)
            .Select(t => t.GetComponent<WordListIndex>()).Select(w => w.lessonNumber.text + " " + w.Word.text));

        static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

        /// <summary>
        /// Two frames after the click let its effects run before assertions.
        /// </summary>
        static void Click(string name) { Host.Click(GameObject.Find(name)); Host.Frame(2); }

        static void Search(string text)
        {
            // Focusing the field routes the typed keys to it; twenty backspaces erase an earlier
            // query of up to twenty characters, so each call replaces the search instead of
            // appending to it.
            Click("Search");
            Host.Type(new string('\b', 20) + text);
        }

        static string Loaded => SceneManager.GetActiveScene().name;

        [Fact]
        public void LessonLetterAndSearchFiltersAndAClickedWordsTranslationExampleAndClip()
        {
            // L1 opens with its three words sorted alphabetically, each prefixed with its lesson
            // number.
            Assert.Equal("1 cable|1 keyboard|1 monitor", Shown);
            Assert.True(GameObject.Find("ShowAll").GetComponent<Button>().interactable);

            Click("Lessons");
            Transform lessons = GameObject.Find("LessonsPanel").transform;
            Assert.Equal(42, lessons.childCount);
            Assert.Equal("CT1", lessons.GetChild(6).name);
            Assert.Equal("Guided Tour 6", lessons.GetChild(41).GetComponentInChildren<Text>().text);
            // Picking L2 closes the panel and replaces the list with that lesson's words.
            Click("L2");
            Assert.False(lessons.gameObject.activeSelf);
            Assert.Equal("2 browser|2 download", Shown);

            Click("Letters");
            Assert.Equal(26, GameObject.Find("LettersPanel").transform.childCount);
            Click("D");
            Assert.Equal("2 download", Shown);

            // Search matches inside the word and ignores case, and it is not narrowed by the
            // letter D chosen before, since browser reappears.
            Search("zz");
            Assert.Equal("", Shown);
            Search("OWS");
            Assert.Equal("2 browser", Shown);

            // Clicking an entry fills the translation and example and plays the clip named after
            // the entry on Content's AudioSource.
            Click("L2W2");
            Assert.Equal("πρόγραμμα περιήγησης", Text("Translation"));
            Assert.Equal("Open the browser and visit\na web page.", Text("Example"));
            AudioSource audio = Content.GetComponent<AudioSource>();
            Assert.Equal("L2W2", audio.clip.name);
            Assert.True(audio.isPlaying);

            // ShowAll lists every lesson's words together, still sorted by word, and clears the
            // translation.
            Click("ShowAll");
            Assert.Equal("2 browser|1 cable|2 download|1 keyboard|1 monitor", Shown);
            Assert.Equal("", Text("Translation"));
            Click("WordsPhrases");
            // The toggle's label names the mode it switches to, so it reads Words while phrases
            // are listed.
            Assert.Equal("2 go online|1 log in|1 turn on", Shown);
            Assert.Equal("Words", Text("WordsPhrasesLabel"));
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void TheLanguageSwitchRelabelsResortsAndLettersAndTranslationsFollowIt()
        {
            Click("ShowAll");
            // Greek mode lists the Greek words sorted by their Greek spelling, keeping each lesson
            // number.
            Click("Language");
            Assert.Equal("1 καλώδιο|2 κατεβάζω|1 οθόνη|1 πληκτρολόγιο|2 πρόγραμμα περιήγησης", Shown);
            Assert.Equal("english", GameObject.Find("Language").GetComponent<Image>().sprite.name);

            Click("Letters");
            Transform letters = GameObject.Find("LettersPanel").transform;
            // The letters panel is rebuilt for the 24-letter Greek alphabet; child 17 is Sigma,
            // labelled with its capital and small forms.
            Assert.Equal(24, letters.childCount);
            Assert.Equal("Σσ", letters.GetChild(17).GetComponentInChildren<Text>().text);
            Click("Π");
            Assert.Equal("1 πληκτρολόγιο|2 πρόγραμμα περιήγησης", Shown);
            // Capitals find οθόνη, and the result ignores the Π filter chosen before.
            Search("ΟΘ");
            Assert.Equal("1 οθόνη", Shown);
            // In Greek mode the translation shows the English word.
            Click("L1W3");
            Assert.Equal("monitor", Text("Translation"));

            Click("Language");
            // Switching back rebuilds the letters in Latin, starting at A.
            Click("Letters");
            Assert.Equal("A", GameObject.Find("LettersPanel").transform.GetChild(0).name);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void FavouritesAreKeptAndOpeningFromTheVocabularyShowsThemAllAndGoesBackThere()
        {
            // The star's sprite swaps at once, with no frame advanced after this click.
            Host.Click(GameObject.Find("L1W3").transform.Find("Star").gameObject);
            Assert.Equal("on", GameObject.Find("L1W3").GetComponent<WordListIndex>().favourite.sprite.name);
            Click("Lessons");
            Click("L2");
            Host.Click(GameObject.Find("L2W2").transform.Find("Star").gameObject);
            // Favourites limits the list to starred words of the current lesson, so L1's monitor
            // is left out.
            Click("Favourites");
            Assert.Equal("2 browser", Shown);
            // GameObject.Find returns null for inactive objects, so this checks that the star list
            // replaced the vocabulary list.
            Assert.True(GameObject.Find("StarList") != null && GameObject.Find("VocabularyList") == null);
            Assert.False(GameObject.Find("WordsPhrases").GetComponent<Button>().interactable);
            Click("ShowAll");
            // ShowAll with favourites on gathers starred words from every lesson.
            Assert.Equal("2 browser|1 monitor", Shown);
            // Unstars browser; the reopened list below shows only monitor, confirming the change
            // persisted.
            Host.Click(GameObject.Find("L2W2").transform.Find("Star").gameObject);

            // From the lesson menu, back goes to it and the favourite is kept.
            Click("Back");
            Host.Advance(2);
            Assert.Equal("LessonMenu", Loaded);
            Assert.False(MainSettings.Instance.favouriteIsOn);

            // The vocabulary's favourites button opens the list on the favourites of every lesson.
            MainSettings.Instance.favouriteIsOn = true;
            // With the flag set, the list opens on the favourites of every lesson, whatever lesson
            // is chosen, and the Favourites button shows "on".
            Open("L2");
            Assert.Equal("1 monitor", Shown);
            Assert.Equal("on", GameObject.Find("Favourites").GetComponent<Image>().sprite.name);
            Click("Back");
            Host.Advance(2);
            // With the flag set, back returns to Vocabulary instead of LessonMenu and clears the
            // flag.
            Assert.Equal("Vocabulary", Loaded);
            Assert.False(MainSettings.Instance.favouriteIsOn);
            Assert.Empty(Host.Errors);
        }
    }
}
