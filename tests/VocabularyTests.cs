/*
 * Tests the lesson vocabulary scene against the shipped word list and clips, using a scene that
 * BuildScene assembles by hand and registers under "Vocabulary". Open stores the lesson on
 * SaveLoadManager, loads the scene and places each row by the number at the end of its name. The
 * read-only helpers then find the current scene's objects by name on every access, so they still
 * work after a reload. The tests cover the group tabs, the spelling traps panel, stepping through
 * the example popup across groups, favourites kept across visits, Play All with pause and resume,
 * and how heard rows count towards completion.
 */
using System.Linq;
using LessonTemplate;
using lib;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class VocabularyTests : EngineTest
    {
        /// <summary>
        /// The tests tell these sprites apart by name, comparing a favourite's sprite name with
        /// "on" or "off".
        /// </summary>
        static readonly Sprite On = new Sprite { name = "on" }, Off = new Sprite { name = "off" };

        /// <summary>The lesson vocabulary of the chosen lesson, built as its scene holds it, on the shipped XML and clips.</summary>
        public VocabularyTests()
        {
            // SaveLoadManager has to exist before Open, because Open writes the lesson into
            // SaveLoadManager.Instance.
            AssetBundleTests.CreateManagers().gameObject.AddComponent<SaveLoadManager>();
            // From now on, each SceneManager.LoadScene("Vocabulary") runs BuildScene to create the
            // scene's objects.
            Host.Scenes["Vocabulary"] = BuildScene;
            // Every test starts with lesson L1 already open, unless it reopens the scene itself.
            Open("L1");
        }

        /// <summary>
        /// Each call reloads the scene, so all rows and favourites seen afterwards come from a
        /// fresh AddWords and whatever SaveLoadManager kept.
        /// </summary>
        static void Open(string lesson)
        {
            // This must be set before loading, because BuildScene copies it into
            // SceneData.lessonID.
            SaveLoadManager.Instance.lessonID = lesson;
            SceneManager.LoadScene("Vocabulary");
            Host.Advance(1);
            // The content's layout group stacks each group's rows 100 units apart.
            foreach (Transform row in Content)
            {
                // The row index is the run of digits at the end of the name: for "L1W3" the
                // reversed name "3W1L" gives "3", so y = -100 * (3 - 1) = -200, while a name
                // ending in 1 stays at y = 0.
                row.localPosition = new Vector3(0, -100 * (int.Parse(new string(row.name.Reverse().TakeWhile(char.IsDigit).Reverse().ToArray())) - 1));
            }
        }

        /// <summary>
        /// Builds the objects that AddWords reads and writes: scene data, a clip player, a scroll
        /// view whose content holds AddWords and the shared AudioSource, a row prefab, tab and play
        /// buttons, a traps panel and the example popup.
        /// </summary>
        static void BuildScene()
        {
            var sd = new GameObject("SceneData").AddComponent<SceneData>();
            sd.lessonID = SaveLoadManager.Instance.lessonID;
            sd.sceneID = "Vocabulary";
            new GameObject("Clips", typeof(FindAndPlayClip));
            Transform canvas = UI("Canvas", null, typeof(Canvas)).transform;
            GameObject scroll = UI("Scroll", canvas, typeof(ScrollRect));
            ((RectTransform)scroll.transform).sizeDelta = new Vector2(1000, 300);
            GameObject content = UI("Content", scroll.transform, typeof(AudioSource), typeof(AddWords));
            ((RectTransform)content.transform).sizeDelta = new Vector2(1000, 600);
            var words = content.GetComponent<AddWords>();
            words.favouriteOn = On;
            words.favouriteOff = Off;

            // A template row whose children are named Number, English, Greek, Favourite and
            // Example; AddWords is given it as wordContainerPrefab.
            GameObject row = Host.Prefab("Row", typeof(RectTransform), typeof(WordContainer));
            var wc = row.GetComponent<WordContainer>();
            wc.wordNumber = UI("Number", row.transform, typeof(Text)).GetComponent<Text>();
            // The English label also carries a Button and PlayOneWord, so a click on it plays that
            // row's word.
            wc.wordEnglish = UI("English", row.transform, typeof(Text), typeof(Button), typeof(PlayOneWord)).GetComponent<Text>();
            wc.wordGreek = UI("Greek", row.transform, typeof(Text)).GetComponent<Text>();
            wc.favourite = UI("Favourite", row.transform, typeof(Image)).GetComponent<Image>();
            // Rows start on the Off sprite, which is why a row nobody marked still reads "off"
            // after a reload.
            wc.favourite.sprite = Off;
            wc.exampleBtn = UI("Example", row.transform, typeof(Image), typeof(Button), typeof(ExampleBtnOnClick)).GetComponent<Button>();
            words.wordContainerPrefab = row;

            words.wordsBtn = Button("Words", canvas, words.ShowWords);
            words.generalWordsBtn = Button("GeneralWords", canvas, words.ShowGeneralWords);
            words.phrasesBtn = Button("Phrases", canvas, words.ShowPhrases);
            // This button only shows the traps panel; the panel's own script fills and plays it.
            words.spellingTrapsBtn = Button("SpellingTraps", canvas, () => words.spellingTrapsPanel.SetActive(true));
            words.spellingTrapsPanel = UI("SpellingTrapsPanel", canvas, typeof(AudioSource), typeof(SpellingTrapsScript));
            // Trap clicks play through the panel's own AudioSource, which is the source the traps
            // assertions check.
            words.spellingTrapsPanel.GetComponent<SpellingTrapsScript>().audioSource = words.spellingTrapsPanel.GetComponent<AudioSource>();
            words.spellingTrapsPanel.GetComponent<SpellingTrapsScript>().spellingTrapPrefab = Host.Prefab("Trap", typeof(RectTransform), typeof(Text), typeof(Button));
            words.rightButtonsPanel = UI("RightButtons", canvas);
            words.PlayAllBtn = Button("PlayAll", canvas);
            words.PauseAllBtn = Button("PauseAll", canvas, words.TurnOffPlayAll);
            words.StopAllBtn = Button("StopAll", canvas);
            // UnityEvent listeners run in the order they were added, so the play list is set
            // before FindNextWordToPlay searches it; then Play All hides itself, shows Pause and
            // enables Stop.
            words.PlayAllBtn.onClick.AddListener(words.SetPlayAllList);
            words.PlayAllBtn.onClick.AddListener(words.FindNextWordToPlay);
            words.PlayAllBtn.onClick.AddListener(() => words.PlayAllBtn.gameObject.SetActive(false));
            words.PlayAllBtn.onClick.AddListener(() => words.PauseAllBtn.gameObject.SetActive(true));
            words.PlayAllBtn.onClick.AddListener(() => words.StopAllBtn.interactable = true);
            // Pause All first calls TurnOffPlayAll, then swaps the two buttons back.
            words.PauseAllBtn.onClick.AddListener(() => words.PauseAllBtn.gameObject.SetActive(false));
            words.PauseAllBtn.onClick.AddListener(() => words.PlayAllBtn.gameObject.SetActive(true));

            GameObject popup = UI("ExamplePopup", canvas, typeof(examplePopup));
            var ep = popup.GetComponent<examplePopup>();
            ep.number = UI("PopupNumber", popup.transform, typeof(Text)).GetComponent<Text>();
            ep.EnglishText = UI("PopupEnglish", popup.transform, typeof(Text)).GetComponent<Text>();
            ep.GreekText = UI("PopupGreek", popup.transform, typeof(Text)).GetComponent<Text>();
            ep.exampleText = UI("PopupExample", popup.transform, typeof(Text)).GetComponent<Text>();
            // The popup's favourite and play controls are held by their Image, so the tests read
            // the favourite state from that Image's sprite.
            ep.favouriteBtn = Button("PopupFavourite", popup.transform).image;
            ep.playBtn = Button("PopupPlay", popup.transform).image;
            ep.previousWord = Button("Previous", popup.transform);
            ep.nextWord = Button("Next", popup.transform);
            words.examplePopUp = popup;
        }

        /// <summary>
        /// Adds an Image as the target graphic and a Text child named name + "Label", which the
        /// tests read, for example "GeneralWordsLabel"; the click handler is optional.
        /// </summary>
        static Button Button(string name, Transform parent, UnityEngine.Events.UnityAction onClick = null)
        {
            var button = UI(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
            button.image = button.GetComponent<Image>();
            UI(name + "Label", button.transform, typeof(Text));
            if (onClick != null) button.onClick.AddListener(onClick);
            return button;
        }

        /// <summary>
        /// This is looked up by name on every use, because each reload replaces the content object.
        /// </summary>
        static Transform Content => GameObject.Find("Content").transform;

        /// <summary>
        /// Takes a row name such as "L1W2" and finds that child directly under the content.
        /// </summary>
        static WordContainer Row(string name) => Content.Find(name).GetComponent<WordContainer>();

        /// <summary>
        /// Lists the active rows as number plus English, joined by "|"; a group header shows up
        /// with no number, as in "Computer parts|1.keyboard".
        /// </summary>
        static string Shown => string.Join("|", Content.Cast<Transform>().Where(t => t.gameObject.activeSelf)
            .Select(t => t.GetComponent<WordContainer>()).Select(w => w.wordNumber.text + w.wordEnglish.text));

        static bool Interactable(string name) => GameObject.Find(name).GetComponent<Button>().interactable;

        /// <summary>
        /// Always gives the popup's number, English, Greek and example, in that order.
        /// </summary>
        static string Popup => string.Join("|", new[] { "PopupNumber", "PopupEnglish", "PopupGreek", "PopupExample" }.Select(n => GameObject.Find(n).GetComponent<Text>().text));

        /// <summary>
        /// Runs one frame after the click; the places that call Host.Click directly skip that
        /// frame.
        /// </summary>
        static void Click(string name) { Host.Click(GameObject.Find(name)); Host.Frame(); }

        /// <summary>
        /// This is the activity data of the SceneData in the scene currently loaded.
        /// </summary>
        static ActivityData data => Object.FindObjectOfType<SceneData>().activityData;

        static AddWords Words => AddWords.AddWordsVars;

        /// <summary>
        /// Word clicks, the popup play button and Play All all use this content AudioSource; the
        /// traps panel uses its own.
        /// </summary>
        static AudioSource Audio => GameObject.Find("Content").GetComponent<AudioSource>();

        [Fact]
        public void RowsTabsPopupSteppingAndAFavouriteKeptAcrossScenes()
        {
            Assert.Equal("Computer parts|1.keyboard|2.monitor", Shown);
            Assert.Equal("General word", GameObject.Find("GeneralWordsLabel").GetComponent<Text>().text);
            Assert.Equal("Phrases", GameObject.Find("PhrasesLabel").GetComponent<Text>().text);
            Assert.False(Interactable("Words"));
            Assert.True(Interactable("SpellingTraps"));
            // In "keyboard", zero-based positions 3 and 4 are "b" and "o", the two letters the
            // traps panel wraps in red color tags.
            Assert.Equal(new[] { "3", "4" }, Row("L1W2").spellingTrapIndexes);
            // The traps panel lists the trap words with their letters marked; a click plays the row's clip.
            Click("SpellingTraps");
            GameObject traps = GameObject.Find("SpellingTrapsPanel");
            Assert.Equal(new[] { "key<color=red>b</color><color=red>o</color>ard" }, traps.GetComponentsInChildren<Text>().Select(t => t.text));
            Host.Click(traps.GetComponentInChildren<Button>().gameObject);
            AudioSource trapAudio = traps.GetComponent<AudioSource>();
            Assert.True(trapAudio.isPlaying && trapAudio.clip.name == "L1W2");
            Click("GeneralWords");
            // Changing tab stops the trap clip and hides the panel.
            Assert.False(trapAudio.isPlaying || traps.activeSelf);
            Assert.Equal("3.cable", Shown);
            Assert.True(Interactable("Words"));
            Click("Phrases");
            Assert.Equal("•turn on|•log in", Shown);

            // The example opens on its own group; stepping crosses into the next group and back.
            Click("Words");
            // Row L1W2 is the first numbered word, so its example opens on "1.".
            Host.Click(Row("L1W2").exampleBtn.gameObject);
            Assert.Equal("1.|keyboard|πληκτρολόγιο|Type your password on the keyboard.", Popup);
            Assert.False(Interactable("Previous"));
            // Two steps go keyboard, then monitor, then cable; the popup switches the list to
            // General words, whose tab then becomes non-interactable.
            Click("Next");
            Click("Next");
            Assert.Equal("3.|cable|καλώδιο|Plug the cable into the socket.", Popup);
            Assert.Equal("3.cable", Shown);
            Assert.False(Interactable("GeneralWords"));
            // Turn on, then log in: the last phrase turns off Next.
            Click("Next");
            Click("Next");
            Assert.Equal("•|log in|συνδέομαι|Log in with your user name.", Popup);
            Assert.False(Interactable("Next"));
            // Three steps back go log in, then turn on, then cable, then monitor, crossing two
            // groups.
            Click("Previous");
            Click("Previous");
            Click("Previous");
            Assert.Equal("2.|monitor|οθόνη|The monitor shows the desktop.", Popup);
            Click("PopupPlay");
            // The monitor row's clip is L1W3, so the popup plays the row it shows, not the row it
            // was opened from.
            Assert.Equal("L1W3", Audio.clip.name);
            Assert.True(Audio.isPlaying);

            Click("PopupFavourite");
            Assert.Equal("on", GameObject.Find("PopupFavourite").GetComponent<Image>().sprite.name);
            Assert.Equal("on", Row("L1W3").favourite.sprite.name);
            // A reload keeps the favourite on L1W3 alone, and the popup opened from that row shows
            // it already marked.
            Open("L1");
            Assert.True(Row("L1W3").isFavourite);
            Assert.Equal("on", Row("L1W3").favourite.sprite.name);
            Assert.Equal("off", Row("L1W2").favourite.sprite.name);
            Host.Click(Row("L1W3").exampleBtn.gameObject);
            Assert.Equal("on", GameObject.Find("PopupFavourite").GetComponent<Image>().sprite.name);

            // Unmarking it in the popup leaves no favourite for the next visit.
            Click("PopupFavourite");
            Open("L1");
            Assert.False(Row("L1W3").isFavourite);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void ALongerWordListKeepsTheSavedRowsAndAFavouriteWithALineBreak()
        {
            // The next visit reads a list with one more word, whose English holds the XML's "\n" marker.
            string root = Application.persistentDataPath + "/longer";
            System.IO.Directory.CreateDirectory(root + "/Assets");
            // The new word goes in just before each "<generalWord>" tag; its English holds a
            // literal backslash-n, which the row must show as a real line break.
            System.IO.File.WriteAllText(root + "/Assets/tech3Vocabulary.xml", System.IO.File.ReadAllText(Application.dataPath + "/Assets/tech3Vocabulary.xml")
                .Replace("<generalWord>", "<word><wordEnglish>computer\\nmouse</wordEnglish><wordGreek>ποντίκι</wordGreek><wordExample></wordExample><spellingTrapIndexes></spellingTrapIndexes></word><generalWord>"));
            // The load path is set inside the builder, so every reload's new AddWords reads the
            // copied file rather than the shipped one.
            Host.Scenes["Vocabulary"] = () => { BuildScene(); Object.FindObjectOfType<AddWords>().wordlistXMLLoadPath = root; };
            Open("L1");
            Assert.Equal("computer\nmouse", Row("L1W4").wordEnglish.text);
            Click("Phrases");
            // Clicking a phrase's English after the list grew must play without errors.
            Host.Click(Row("L1P2").wordEnglish.gameObject);
            Host.Advance(0.2f);
            Assert.Empty(Host.Errors);

            Click("Words");
            Host.Click(Row("L1W4").exampleBtn.gameObject);
            Click("PopupFavourite");
            Open("L1");
            Assert.True(Row("L1W4").isFavourite);
            Assert.Equal("on", Row("L1W4").favourite.sprite.name);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void PlayAllPlaysEveryRowThroughTheGroupsScrollingAndCountsOneAttempt()
        {
            Click("PlayAll");
            Assert.False(Words.PlayAllBtn.gameObject.activeSelf);
            Assert.Equal("L1W1", Audio.clip.name);
            Assert.True(Host.RunUntil(() => Audio.clip.name == "L1W3", 1));
            // Reaching the monitor row scrolls the view halfway, to 0.5 within three decimals.
            Assert.Equal(0.5f, GameObject.Find("Scroll").GetComponent<ScrollRect>().verticalNormalizedPosition, 3);
            // Crossing into general words switches the tab and scrolls back to the top (1).
            Assert.True(Host.RunUntil(() => Audio.clip.name == "L1GW1", 1));
            Assert.Equal("3.cable", Shown);
            Assert.Equal(1f, GameObject.Find("Scroll").GetComponent<ScrollRect>().verticalNormalizedPosition);
            Assert.False(data.isCompleted);

            // At the end Play All comes back, Pause hides, Stop turns off, and the activity is
            // completed with one attempt.
            Assert.True(Host.RunUntil(() => Words.PlayAllBtn.gameObject.activeSelf, 2));
            Assert.Equal("L1P2", Audio.clip.name);
            Assert.Equal("•turn on|•log in", Shown);
            Assert.True(data.isCompleted);
            Assert.Equal(1, data.attempts);
            Assert.False(Words.PauseAllBtn.gameObject.activeSelf);
            Assert.False(Interactable("StopAll"));
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void APausedPlayAllResumesAtTheRowItStoppedOnAndRowsHeardAloneCountAcrossVisits()
        {
            // Rows heard one by one are kept for the next visit: the attempt counts once every row has been heard.
            foreach (string name in new[] { "L1W1", "L1W2", "L1W3" })
            {
                Host.Click(Row(name).wordEnglish.gameObject);
                Host.Advance(0.2f);
            }
            Open("L1");
            Click("Phrases");
            Click("PlayAll");
            Assert.Equal("L1P1", Audio.clip.name);
            Click("PauseAll");
            // While paused the clip stays on L1P1 and does not play, so resuming starts that same
            // row again.
            Host.Advance(0.5f);
            Assert.Equal("L1P1", Audio.clip.name);
            Assert.False(Audio.isPlaying);
            Click("PlayAll");
            Assert.Equal("L1P1", Audio.clip.name);
            Assert.True(Host.RunUntil(() => Audio.clip.name == "L1P2", 1));
            Host.Advance(0.2f);
            // The general word L1GW1 has not been heard yet, so the activity is not completed.
            Assert.False(data.isCompleted);

            Click("GeneralWords");
            Host.Click(Row("L1GW1").wordEnglish.gameObject);
            Host.Advance(0.2f);
            // Once L1GW1 has been heard alone, the next press of Play All shows the activity
            // completed, with a single attempt.
            Click("PlayAll");
            Assert.True(data.isCompleted);
            Assert.Equal(1, data.attempts);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void ALessonWithoutGeneralWordsOrTrapsDisablesThoseButtonsAndPlayAllSkipsToItsPhrases()
        {
            Open("L2");
            Assert.Equal("The Internet|1.browser|2.download", Shown);
            Assert.False(Interactable("GeneralWords"));
            // The label reads the singular "Phrase" here, where L1 showed "Phrases".
            Assert.Equal("Phrase", GameObject.Find("PhrasesLabel").GetComponent<Text>().text);
            Assert.False(Interactable("SpellingTraps"));
            Host.Click(Row("L2W2").exampleBtn.gameObject);
            // A line break in the example text reaches the popup as a real newline.
            Assert.Equal("Open the browser and visit\na web page.", GameObject.Find("PopupExample").GetComponent<Text>().text);

            // Play All goes on from the words to the phrases.
            Click("PlayAll");
            Assert.True(Host.RunUntil(() => Words.PlayAllBtn.gameObject.activeSelf, 2));
            Assert.Equal("L2P1", Audio.clip.name);
            Assert.True(data.isCompleted);
            Assert.Empty(Host.Errors);
        }
    }
}
