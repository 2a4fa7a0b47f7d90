/*
 * Exercises the unscramble activity. The constructor registers managers that persist across loads
 * and the scene builder, then loads the scene. Build makes a sentence template (answer row with
 * its end label, word row and remove button) and a word template with a text child, along with a
 * control panel and an UnscrambleClick given two pipe-separated sentences. The tests read
 * sentences through ActivityObjects: child 0 is the answer row, child 1 the word row and child 2
 * the remove button, and each entry's first child holds its text. Clicking a word moves it from
 * the word row into the answer row, ahead of the end token.
 */
using System.Collections.Generic;
using System.Linq;
using lib;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class UnscrambleTests : EngineTest
    {
        const string Scene = "Unscramble";
        /// <summary>
        /// Build reassigns this on every scene load, so after a reload it refers to the new scene's
        /// UnscrambleClick.
        /// </summary>
        UnscrambleClick unscramble;

        public UnscrambleTests()
        {
            Host.Build(() => Object.DontDestroyOnLoad(new GameObject("Managers", typeof(EventManager), typeof(MainSettings), typeof(SaveLoadManager))));
            Host.Scenes[Scene] = Build;
            SceneManager.LoadScene(Scene);
            Host.Frame(2);
        }

        /// <summary>The scene: two sentences (the second keeps its capital) from a sentence prefab (answer row
        /// with its end label, word row, remove button) and a word prefab, the control panel and the scene's data.</summary>
        void Build()
        {
            // totalScore 2 matches the two entries of listOfSentences.
            var sceneData = new GameObject("SceneData").AddComponent<SceneData>();
            (sceneData.lessonID, sceneData.sceneID, sceneData.activityData.totalScore) = ("L1", Scene, 2);
            Transform canvas = UI("Canvas", null, typeof(Canvas)).transform;

            GameObject word = Host.Prefab("Word", typeof(RectTransform), typeof(Image), typeof(HorizontalLayoutGroup), typeof(WordClick));
            UI("Text", word.transform, typeof(Text));
            GameObject sentence = Host.Prefab("Sentence", typeof(RectTransform), typeof(Image));
            GameObject write = UI("Write", sentence.transform, typeof(WritePanel));
            // The End row's text is the sentence's final token, which stays in the answer row: "."
            // for sentence 0 before any word is placed.
            UI("Text", UI("End", write.transform, typeof(HorizontalLayoutGroup)).transform, typeof(Text));
            UI("Words", sentence.transform, typeof(SentenceClick));
            UI("Remove", sentence.transform, typeof(Image), typeof(Button), typeof(RemoveWord)).GetComponent<RemoveWord>().writePanel = write.GetComponent<WritePanel>();

            GameObject panel = UI("ControlPanel", canvas);
            var control = panel.AddComponent<ControlPanel>();
            control.checkButton = UI("Check", panel.transform, typeof(Image), typeof(Button)).GetComponent<Button>();
            control.restartButton = UI("Restart", panel.transform, typeof(Image), typeof(Button)).GetComponent<Button>();
            control.scoreText = UI("Score", panel.transform, typeof(Text)).GetComponent<Text>();

            unscramble = new GameObject("Unscramble").AddComponent<UnscrambleClick>();
            // Tokens are split on "|" and the last one becomes the end token, so "The|cat|sat|."
            // gives the words The, cat and sat plus the end ".". Sentence index 1 is listed in
            // nonCapitalized, and the test expects its "We" to keep the capital while sentence 0's
            // "The" shows as "the" until checked.
            unscramble.Data.listOfSentences = new List<string> { "The|cat|sat|.", "We|run|?" };
            unscramble.Data.nonCapitalized = new List<int> { 1 };
            (unscramble.sentencePrefab, unscramble.wordPrefab, unscramble.wordSpaceH) = (sentence, word, 10);
            unscramble.mainContainer = UI("Sentences", canvas);
            // Starts empty; the activity adds one object per sentence, and Sentence(i) indexes
            // into it.
            unscramble.ActivityObjects = new List<GameObject>();
        }

        Transform Sentence(int i) => unscramble.ActivityObjects[i].transform;
        static string Score => GameObject.Find("Score").GetComponent<Text>().text;

        /// <summary>The texts of a row of a sentence: 0 the answer row, 1 the word row.</summary>
        string Row(int sentence, int row) => string.Join(" ", Sentence(sentence).GetChild(row).Cast<Transform>().Select(t => t.GetChild(0).GetComponent<Text>().text));

        void Click(int sentence, string word)
        {
            // The match on the word's text is exact, so "the" and "The" differ, and First throws
            // if the word is not in the row.
            Host.Click(Sentence(sentence).GetChild(1).Cast<Transform>().First(t => t.GetChild(0).GetComponent<Text>().text == word).gameObject);
            Host.Frame();
        }

        static void Click(GameObject button)
        {
            Host.Click(button);
            // Button clicks advance one second of engine time, while word clicks advance a single
            // frame.
            Host.Advance(1);
        }

        [Fact]
        public void WrittenSentencesAreCheckedSavedAndRestarted()
        {
            Assert.Equal("0 / 2", Score);
            // The word row holds sentence 0's words, lower-cased and in an order other than the
            // answer, and the answer row starts with only ".".
            Assert.Equal(new[] { "cat", "sat", "the" }, Row(0, 1).Split(' ').OrderBy(w => w));
            Assert.NotEqual("the cat sat", Row(0, 1));
            Assert.Equal(".", Row(0, 0));

            Click(0, "the");
            Click(0, "cat");
            Click(0, "sat");
            Click(1, "run");
            // Sentence 1 is placed in the wrong order, "run We ?", which leaves its word row
            // empty.
            Click(1, "We");
            Assert.Equal("the cat sat .", Row(0, 0));
            Assert.Equal("run We ?", Row(1, 0));
            Assert.Equal("", Row(1, 1));

            // The remove button takes back the last word placed, "We", and returns it to the word
            // row.
            Click(Sentence(1).GetChild(2).gameObject);
            Assert.Equal(("run ?", "We"), (Row(1, 0), Row(1, 1)));

            // Sentence 0 is right, so it scores, is recapitalized, gets a CorrectKnob and its
            // remove button is disabled; "run ?" does not. The second Check still shows 1 / 2, so
            // a solved sentence is not counted twice.
            Click(GameObject.Find("Check"));
            Assert.Equal("1 / 2", Score);
            Assert.Equal("The cat sat .", Row(0, 0));
            Assert.NotNull(Sentence(0).GetComponent<CorrectKnob>());
            Assert.Null(Sentence(1).GetComponent<CorrectKnob>());
            Assert.False(Sentence(0).GetChild(2).GetComponent<Button>().interactable);
            Click(GameObject.Find("Check"));
            Assert.Equal("1 / 2", Score);

            // The next visit restores the solved sentence.
            SceneManager.LoadScene(Scene);
            Host.Frame(2);
            // The solved sentence returns complete, while the unsolved one comes back fresh: only
            // "?" in its answer row and both words back in its word row.
            Assert.Equal(("The cat sat .", ""), (Row(0, 0), Row(0, 1)));
            Assert.NotNull(Sentence(0).GetComponent<CorrectKnob>());
            Assert.Equal(("?", 2), (Row(1, 0), Sentence(1).GetChild(1).childCount));

            // Restart zeroes the score, reduces answer rows to the end token, refills the word
            // rows and removes CorrectKnob.
            Click(GameObject.Find("Restart"));
            Assert.Equal("0 / 2", Score);
            Assert.Equal((".", 3), (Row(0, 0), Sentence(0).GetChild(1).childCount));
            Assert.Contains("the", Row(0, 1));
            Assert.Null(Sentence(0).GetComponent<CorrectKnob>());
            Assert.Empty(Host.Errors);
        }
    }
}
