/*
 * Drives the crossword activity through the test host. The constructor builds a two-word grid
 * whose words share one cell. Each test clicks and types through that grid, then reads back cell
 * texts, the selected cell, colours, clue visibility and the score line. Click and Type each run
 * one frame per action, so every assertion sees the state after the panel has handled that input.
 * Both tests end by checking that the host logged no errors.
 */
using System.Collections.Generic;
using lib;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class CrosswordTests : EngineTest
    {
        /// <summary>
        /// This is the tint the tests expect on a solved word's number. It is compared by exact
        /// value against the number's Image colour.
        /// </summary>
        static readonly Color Green = new Color32(200, 255, 180, 255);

        /// <summary>CAT across (1) crosses ART down (2) at the A; the cells are "R0 0"... by row and column.</summary>
        public CrosswordTests()
        {
            // The score total of 2 matches the two words, which the "0 / 2" and "2 / 2" score
            // texts in the first test rely on.
            Host.Build(() =>
            {
                new GameObject("Managers", typeof(EventManager), typeof(MainSettings), typeof(SaveLoadManager));
                Transform canvas = UI("Canvas", null, typeof(Canvas), typeof(CrossPanel)).transform;
                var cross = new GameObject("CrossWord").AddComponent<CrossWord>();
                cross.activityData = new ActivityData { totalScore = 2 };
                cross.listOfWords.Add(Word(canvas, "CAT", (0, 0), (0, 1), (0, 2)));
                // ART's first cell is (0, 1), which is CAT's second, so Word returns the existing
                // R0 1 and both lists hold the same object.
                cross.listOfWords.Add(Word(canvas, "ART", (0, 1), (1, 1), (2, 1)));
                for (int n = 1; n <= 2; n++)
                {
                    // Number buttons carry n as child text. The tests click Num n to pick word n.
                    UI("Text", UI("Num " + n, canvas, typeof(Image), typeof(WordNum)).transform, typeof(Text)).GetComponent<Text>().text = n.ToString();
                    // Each clue has a CanvasGroup so the tests can read its alpha and
                    // blocksRaycasts to see which clue shows.
                    GameObject clue = UI("Clue " + n, canvas, typeof(CanvasGroup), typeof(Clue));
                    UI("Text", clue.transform, typeof(Text)).GetComponent<Text>().text = "clue " + n;
                    UI("Text", UI("Num", clue.transform).transform, typeof(Text)).GetComponent<Text>().text = n.ToString();
                }
                GameObject panel = UI("ControlPanel", canvas);
                var control = panel.AddComponent<ControlPanel>();
                control.checkButton = UI("Check", panel.transform, typeof(Image), typeof(Button)).GetComponent<Button>();
                control.restartButton = UI("Restart", panel.transform, typeof(Image), typeof(Button)).GetComponent<Button>();
                control.scoreText = UI("Score", panel.transform, typeof(Text)).GetComponent<Text>();
            });
            Host.Frame(2);
        }

        static ListOfWords Word(Transform canvas, string solution, params (int, int)[] cells)
        {
            // The solution is stored in lower case. The cells show what is typed in upper case, as
            // "cat" reading back as "CAT" shows.
            var word = new ListOfWords { word = new List<GameObject>(), solution = solution.ToLower() };
            foreach ((int r, int c) in cells)
            {
                // An existing cell with the same row and column name is reused before a new one is
                // created. Without this lookup, the crossing cell would be two objects and locking
                // it would not touch both words.
                GameObject cell = GameObject.Find("R" + r + " " + c) ?? UI("R" + r + " " + c, canvas, typeof(Image), typeof(InputField), typeof(Letter));
                word.word.Add(cell);
            }
            return word;
        }

        static GameObject Find(string name) => GameObject.Find(name);
        static string Text(string cell) => Find(cell).GetComponent<InputField>().text;
        static string Score => Find("Score").GetComponent<Text>().text;
        static GameObject Selected => EventSystem.current.currentSelectedGameObject;
        static float Alpha(string clue) => Find(clue).GetComponent<CanvasGroup>().alpha;

        static void Click(string name)
        {
            Host.Click(Find(name));
            Host.Frame();
        }

        /// <summary>
        /// Each character gets its own frame, so focus has moved to the next cell before the next
        /// letter is typed.
        /// </summary>
        static void Type(string letters)
        {
            foreach (char ch in letters)
            {
                Host.Type(ch.ToString());
                Host.Frame();
            }
        }

        [Fact]
        public void SolvedWordScoresLocksAndTurnsGreenThenRestartClears()
        {
            Assert.Equal("0 / 2", Score);
            Click("Num 1");
            Assert.Equal((1f, 0f), (Alpha("Clue 1"), Alpha("Clue 2")));
            Assert.Equal("R0 0", Selected.name);
            Type("cat");
            Assert.Equal("CAT", Text("R0 0") + Text("R0 1") + Text("R0 2"));

            Click("Num 2");
            Assert.Equal((0f, 1f), (Alpha("Clue 1"), Alpha("Clue 2")));
            Assert.False(Find("Clue 1").GetComponent<CanvasGroup>().blocksRaycasts);
            Assert.Equal("R0 1", Selected.name);
            // AXE is wrong for word 2. Its first letter goes into the crossing cell, which already
            // holds A from CAT.
            Type("axe");
            Assert.Equal("AXE", Text("R0 1") + Text("R1 1") + Text("R2 1"));

            // Only CAT scores. The wrong word's two own cells come back as blanks, while the
            // shared cell keeps its A and is disabled. Only word 1's number turns green.
            Click("Check");
            Assert.Equal("1 / 2", Score);
            Assert.Equal("CAT", Text("R0 0") + Text("R0 1") + Text("R0 2"));
            Assert.Equal("  ", Text("R1 1") + Text("R2 1"));
            Assert.False(Find("R0 1").GetComponent<InputField>().enabled);
            Assert.Equal(Green, Find("Num 1").GetComponent<Image>().color);
            Assert.NotEqual(Green, Find("Num 2").GetComponent<Image>().color);

            // The locked crossing cell is skipped: word 2 starts at its second cell now.
            Click("Num 2");
            Assert.Equal("R1 1", Selected.name);
            Type("rt");
            Click("Check");
            Assert.Equal("2 / 2", Score);
            Assert.False(Find("Check").GetComponent<Button>().interactable);

            // Restart resets the score, all five texts, the lock on the crossing cell and the
            // green number, so word 2 starts at R0 1 again.
            Click("Restart");
            Assert.Equal("0 / 2", Score);
            Assert.Equal("     ", Text("R0 0") + Text("R0 1") + Text("R0 2") + Text("R1 1") + Text("R2 1"));
            Assert.True(Find("R0 1").GetComponent<InputField>().enabled);
            Assert.NotEqual(Green, Find("Num 1").GetComponent<Image>().color);
            Click("Num 2");
            Assert.Equal("R0 1", Selected.name);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void ClickedCellHighlightsItsWordAndBackspaceBlanksBackThroughTheWord()
        {
            // The crossing cell chooses its first word on one click, its second on the next.
            Color word = new Color32(200, 230, 235, 255);
            Click("R0 1");
            Assert.Equal((word, Color.white), (Find("R0 2").GetComponent<Image>().color, Find("R1 1").GetComponent<Image>().color));
            Click("R0 1");
            Assert.Equal((Color.white, word), (Find("R0 2").GetComponent<Image>().color, Find("R1 1").GetComponent<Image>().color));

            // R2 1 belongs to word 2 only, so a single click highlights word 2.
            Click("R2 1");
            Assert.Equal((word, Color.white), (Find("R1 1").GetComponent<Image>().color, Find("R0 0").GetComponent<Image>().color));

            Click("Num 1");
            Type("ca");
            Assert.Equal("R0 2", Selected.name);
            // Backspace is held through Input while two \b characters are typed. Starting from the
            // empty third cell, this leaves only C and puts focus back on R0 0.
            Input.SetKey(KeyCode.Backspace, true);
            Type("\b\b");
            Input.SetKey(KeyCode.Backspace, false);
            Assert.Equal("C  ", Text("R0 0") + Text("R0 1") + Text("R0 2"));
            Assert.Equal("R0 0", Selected.name);
            Assert.Empty(Host.Errors);
        }
    }
}
