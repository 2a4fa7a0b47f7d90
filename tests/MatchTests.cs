/*
 * Exercises two pairing activities, a card match and a wheel. Each is built by a builder
 * registered in Host.Scenes and loaded through SceneManager. Controls adds the SceneData with
 * lesson ID, scene ID and total score, plus the check, restart and score controls that both
 * activities use. Tests click objects by name and wait for tweens to finish. They then read where
 * objects are parented, the score text and pair colours. The constructor runs
 * WordSearchScene.CreateManagers before each test, and a correct pair saved in one load is
 * restored by a later load within the same test.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using lib;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MatchTests : EngineTest
    {
        static readonly Color32 Green = new Color32(0, 255, 0, 255);

        public MatchTests()
        {
            WordSearchScene.CreateManagers();
        }

        /// <summary>
        /// totalScore sets the denominator of the score text, which is why scenes built with 3 read
        /// "0 / 3" or "1 / 3".
        /// </summary>
        static GameObject Controls(Transform canvas, string sceneID, int total)
        {
            var sceneData = new GameObject("SceneData").AddComponent<SceneData>();
            sceneData.lessonID = "L1";
            sceneData.sceneID = sceneID;
            sceneData.activityData.totalScore = total;
            GameObject panel = UI("ControlPanel", canvas);
            var control = panel.AddComponent<ControlPanel>();
            control.checkButton = UI("CheckButton", panel.transform, typeof(Image), typeof(Button)).GetComponent<Button>();
            control.restartButton = UI("Restart", panel.transform, typeof(Image), typeof(Button)).GetComponent<Button>();
            control.scoreText = UI("Score", panel.transform, typeof(Text)).GetComponent<Text>();
            return panel;
        }

        /// <summary>Three primary singles P1..P3 and their partners S1..S3 in a layout beside the tray.</summary>
        static void BuildMatch()
        {
            Transform canvas = UI("Canvas", null, typeof(Canvas)).transform;
            Controls(canvas, "Match", 3);
            Transform layout = UI("Layout", canvas).transform;
            var singles = new List<GameObject>();
            // For i = 0..5, i < 3 makes primaries P1..P3 and the rest S1..S3. pairId is i % 3 + 1,
            // so P2 (i = 1) and S2 (i = 4) share id 2. Singles are spaced 100 units apart along x.
            for (int i = 0; i < 6; i++)
            {
                GameObject single = UI((i < 3 ? "P" : "S") + (i % 3 + 1), layout, typeof(Image), typeof(Single));
                single.transform.localPosition = new Vector3(i * 100, 0, 0);
                single.GetComponent<Single>().pairId = i % 3 + 1;
                single.GetComponent<Single>().primary = i < 3;
                // Child 0 is the label and child 1 the cover; the rotation test reads GetChild(1)
                // as the cover.
                UI("Label", single.transform, typeof(Text));
                UI("Cover", single.transform, typeof(Image), typeof(CanvasGroup));
                singles.Add(single);
            }
            GameObject tray = UI("Tray", layout, typeof(PairContainer));
            // Pairs are placed under Content inside Viewport, so tests find the tray contents
            // through the Content object.
            GameObject content = UI("Content", UI("Viewport", tray.transform).transform);

            var match = new GameObject("Match").AddComponent<Match>();
            match.prefabPair = Host.Prefab("Pair", typeof(RectTransform), typeof(Image), typeof(Pair));
            match.correctColor = Green;
            match.pairContainer = content;
            match.ActivityObjects = singles;
        }

        static void LoadMatch()
        {
            SceneManager.LoadScene("Match");
            // Every load gets the same two frames and 1.1 s before clicks, so each test starts
            // from the same settled state.
            Host.Frame(2);
            Host.Advance(1.1f);
        }

        static string Score => GameObject.Find("Score").GetComponent<Text>().text;
        static Transform Content => GameObject.Find("Content").transform;
        static void Click(string name, float wait = 0.1f) { Host.Click(GameObject.Find(name)); Host.Advance(wait); }

        [Fact]
        public void PairsFlyToTheTrayUnpairCheckSaveRestoreAndRestart()
        {
            Host.Scenes["Match"] = BuildMatch;
            LoadMatch();
            Click("P1");
            // P1 and S2 still form a pair in the tray even though their ids differ; correctness is
            // judged only when Check is pressed. The 2 s wait covers the flight to the tray.
            Click("S2", 2);
            // A pair's first child is its primary single.
            Assert.Equal("P1", Content.GetChild(0).GetChild(0).name);

            // A pair in the tray breaks when clicked: its singles go back to the layout.
            Host.Click(Content.GetChild(0).gameObject);
            Host.Advance(1);
            Assert.Equal(0, Content.childCount);
            Assert.Equal("Layout", GameObject.Find("S2").transform.parent.name);

            Click("S1");
            Click("P1", 2);
            Click("P2");
            Click("S3", 2);
            Assert.Equal(2, Content.childCount);
            // Check keeps P1–S1 as correct, scores 1 of 3 and colours it green. The wrong P2–S3
            // pair is broken up and its singles return to the layout.
            Click("CheckButton", 1);
            Assert.Equal("1 / 3", Score);
            Assert.Equal(1, Content.childCount);
            Assert.Equal("Layout", GameObject.Find("P2").transform.parent.name);
            Assert.Equal(Green, (Color32)Content.GetChild(0).GetComponent<Image>().color);

            // The next visit restores the correct pair into the tray, locked.
            LoadMatch();
            Assert.Equal(1, Content.childCount);
            Assert.Equal("Content", GameObject.Find("P1").transform.parent.parent.name);
            // A restored pair has its Pair component disabled, so clicking it cannot break it.
            Assert.False(Content.GetChild(0).GetComponent<Pair>().enabled);

            Click("Restart", 1);
            // Restart empties the tray, returns every single to the layout and resets the score to
            // 0 / 3.
            Assert.Equal(0, Content.childCount);
            Assert.Equal("Layout", GameObject.Find("S1").transform.parent.name);
            Assert.Equal("0 / 3", Score);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void TwoOfAKindDoNotPairAndASecondClickTakesASingleBack()
        {
            Host.Scenes["Match"] = BuildMatch;
            LoadMatch();
            // A turning cover turns back from where the hover left it, and is face-on again once taken back.
            GameObject.Find("P1").GetComponent<Single>().rotateEffect = true;
            Transform cover = GameObject.Find("P1").transform.GetChild(1);
            Host.PointerEnter(GameObject.Find("P1"));
            Host.Advance(0.5f);
            Host.PointerExit();
            Host.Advance(0.1f);
            // After the pointer leaves, the cover is caught mid-turn between 30° and 80° rather
            // than snapping back.
            Assert.InRange(cover.eulerAngles.y, 30f, 80f);
            Host.Advance(0.5f);
            Click("P1");
            Click("P2", 1);
            // Two primaries do not pair, so P2 stays in the layout.
            Assert.Equal("Layout", GameObject.Find("P2").transform.parent.name);
            // A second click on the selected P1 deselects it; it stays in the layout and its cover
            // is face-on again at 0°.
            Click("P1");
            Assert.Equal("Layout", GameObject.Find("P1").transform.parent.name);
            Assert.Equal(0f, cover.eulerAngles.y, 1);
            Click("S3");
            Click("P3", 2);
            // Even when the secondary is clicked first, the pair places the primary first, so S3
            // is child 1.
            Assert.Equal("S3", Content.GetChild(0).GetChild(1).name);
            Assert.Empty(Host.Errors);
        }

        /// <summary>A wheel with wings W1..W3 at 0, 120 and 240 degrees, and bubbles B1..B3.</summary>
        static void BuildWheel()
        {
            Transform canvas = UI("Canvas", null, typeof(Canvas)).transform;
            Controls(canvas, "Wheel", 3);
            Transform wheel = UI("Wheel", canvas).transform;
            Transform bubbleSlot = UI("Bubbles", canvas).transform;
            var bubbles = new List<GameObject>();
            for (int i = 1; i <= 3; i++)
            {
                GameObject wing = UI("W" + i, wheel, typeof(Image), typeof(Wing));
                // Wing i is turned (i − 1) × 120°, which gives W1 0°, W2 120° and W3 240°.
                wing.transform.localRotation = Quaternion.Euler(0, 0, (i - 1) * 120);
                wing.GetComponent<Wing>().pairId = i;
                GameObject bubble = UI("B" + i, bubbleSlot, typeof(Image), typeof(Bubble));
                bubble.GetComponent<Bubble>().pairId = i;
                bubbles.Add(bubble);
            }
            var match = new GameObject("MatchWheel").AddComponent<MatchWheel>();
            match.prefabPair = Host.Prefab("Pair", typeof(RectTransform), typeof(Image), typeof(PairWheel));
            match.pairContainer = UI("Tray", canvas);
            match.ActivityObjects = bubbles;
        }

        /// <summary>
        /// Sets the wheel's rotation and then runs a frame so the front wing is worked out from the
        /// new angle.
        /// </summary>
        static void TurnWheel(float z) { GameObject.Find("Wheel").transform.localRotation = Quaternion.Euler(0, 0, z); Host.Frame(); }
        /// <summary>
        /// Searches including inactive objects, so it also finds bubbles that are hidden, which
        /// GameObject.Find would miss.
        /// </summary>
        static string Parent(string name) => GameObject.Find("Canvas").transform.GetComponentsInChildren<Transform>(true)
            .First(t => t.name == name).parent.name;

        [Fact]
        public void WheelBubblesPopAndPairWithTheFrontWingThenCheckAndRestart()
        {
            Host.Scenes["Wheel"] = BuildWheel;
            SceneManager.LoadScene("Wheel");
            Host.Frame(2);
            Assert.Equal("0 / 3", Score);
            // Only B1 is showing at the start; B2 is not yet active.
            Assert.Null(GameObject.Find("B2"));
            Click("B1", 2);
            // With the wheel at 0°, W1 is in front and becomes the first child of B1's pair.
            Assert.Equal("W1", GameObject.Find("B1").transform.parent.GetChild(0).name);

            // The next bubble (B3 on the seeded draw) has popped; the front wing is used, so it shakes and stays free.
            Click("B3", 1);
            Assert.Equal("Bubbles", Parent("B3"));
            // Turning the wheel to 240° puts W2 at 120 + 240 = 360°, which is the front.
            TurnWheel(240);
            Click("B3", 2);
            Assert.Equal("W2", GameObject.Find("B3").transform.parent.GetChild(0).name);

            // Check keeps B1–W1 and scores 1 / 3. W2 returns to the wheel unpaired, and B3 goes
            // back under Bubbles inactive.
            Click("CheckButton", 1);
            Assert.Equal("1 / 3", Score);
            Assert.Equal("Wheel", Parent("W2"));
            Assert.Equal("Bubbles", Parent("B3"));
            Assert.Null(GameObject.Find("B3"));
            Assert.False(GameObject.Find("W2").GetComponent<Wing>().paired);

            Click("Restart", 1);
            Assert.Equal("0 / 3", Score);
            Assert.Equal("Wheel", Parent("W1"));
            Assert.Empty(Host.Errors);
        }
    }
}
