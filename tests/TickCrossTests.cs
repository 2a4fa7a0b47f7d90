/*
 * Drives the tick-and-cross quiz scene through the engine host. The constructor registers managers
 * that persist across loads, records every NextActivityEvent and SoundClipEvent in a list, builds
 * the scene from the statements true, false and true, and loads it. Each test marks boxes by
 * clicking a box and then its Tick or Cross child, presses Check, and reads back the score text,
 * box sprite names, button interactability and the SceneData found in the scene. Assertions read
 * the event lists from their last entry, so they see the most recent event raised. Reloads rebuild
 * the scene through the same builder, so anything restored after a reload has to come from the
 * managers that survive the load.
 */
using System.Collections.Generic;
using System.Reflection;
using lib;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class TickCrossTests : EngineTest
    {
        /// <summary>
        /// Assertions compare sprites by name, so each has a distinct one: blank for an unanswered
        /// box, and tick and cross for the two marks.
        /// </summary>
        static readonly Sprite Blank = new Sprite { name = "blank" }, TickSprite = new Sprite { name = "tick" }, CrossSprite = new Sprite { name = "cross" };
        /// <summary>
        /// Filled by the listeners added in the constructor; tests read the newest entry with [^1].
        /// </summary>
        readonly List<NextActivityEvent> nextEvents = new List<NextActivityEvent>();
        readonly List<SoundClipEvent> sounds = new List<SoundClipEvent>();

        /// <summary>One question whose sentences are true or false statements; the total counts the true ones.</summary>
        public TickCrossTests()
        {
            // The managers are marked DontDestroyOnLoad so they, and whatever they hold, outlive
            // each SceneManager.LoadScene the tests perform.
            Host.Build(() => Object.DontDestroyOnLoad(new GameObject("Managers", typeof(EventManager), typeof(MainSettings), typeof(SaveLoadManager))));
            EventManager.Instance.AddListener<NextActivityEvent>(e => nextEvents.Add(e));
            EventManager.Instance.AddListener<SoundClipEvent>(e => sounds.Add(e));
            // With statements true, false and true, boxes 0 and 2 should be ticked and box 1
            // crossed; totalScore 2 counts the two true statements.
            Host.Scenes["TickCross"] = () => BuildScene(true, false, true);
            SceneManager.LoadScene("TickCross");
            // Advances two frames so the loaded scene has run its start-up before the tests read
            // it.
            Host.Frame(2);
        }

        /// <summary>
        /// Each statement becomes a Sentence row whose box carries a DropDownScript, with the
        /// statement as isCorrect. Its Tick and Cross children start inactive, so Mark clicks the
        /// box before clicking the choice.
        /// </summary>
        static void BuildScene(params bool[] statements)
        {
            var sd = new GameObject("SceneData").AddComponent<SceneData>();
            sd.lessonID = "L1";
            sd.sceneID = "TickCross";
            sd.activityData.totalScore = 2;
            Transform canvas = UI("Canvas", null, typeof(Canvas)).transform;
            var main = UI("Quiz", canvas).AddComponent<MainScript>();
            var question = UI("Question", main.transform, typeof(Question)).GetComponent<Question>();
            for (int i = 0; i < statements.Length; i++)
            {
                GameObject row = UI("Sentence " + i, question.transform, typeof(Sentence));
                GameObject box = UI("Box " + i, row.transform, typeof(Image), typeof(Button), typeof(DropDownScript));
                box.GetComponent<Image>().sprite = Blank;
                var dd = box.GetComponent<DropDownScript>();
                dd.isCorrect = statements[i];
                dd.tickImage = TickSprite;
                dd.crossImage = CrossSprite;
                dd.tick = UI("Tick " + i, box.transform, typeof(Image), typeof(Button)).GetComponent<Button>();
                dd.cross = UI("Cross " + i, box.transform, typeof(Image), typeof(Button)).GetComponent<Button>();
                dd.tick.gameObject.SetActive(false);
                dd.cross.gameObject.SetActive(false);
                row.GetComponent<Sentence>().dropDown = box;
                question.sentencesList.Add(row);
            }
            Button check = UI("Check", canvas, typeof(Image), typeof(Button)).GetComponent<Button>();
            // Check is wired here by hand to ChangeCountAttemptValue, and the attempts count of 1
            // after one click depends on this listener.
            check.onClick.AddListener(main.ChangeCountAttemptValue);
            // These are non-public instance fields, so Set writes them by reflection; if a field
            // were renamed, GetField would return null and SetValue would throw.
            Set(main, "checkBtn", check);
            Set(main, "restartBtn", UI("Restart", canvas, typeof(Image), typeof(Button)).GetComponent<Button>());
            Set(main, "scoreText", UI("Score", canvas, typeof(Text)).GetComponent<Text>());
            // Blank is also the reset sprite, so a box that has been cleared reads "blank" again.
            Set(main, "initialDropDownSprite", Blank);
            main.checkSound = new AudioClip { name = "check" };
        }

        static void Set(object o, string field, object value) => o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, value);

        /// <summary>
        /// Each click is followed by one frame so that handlers have run before the next step.
        /// </summary>
        static void Click(string name) { Host.Click(GameObject.Find(name)); Host.Frame(); }

        /// <summary>
        /// GameObject.Find sees only active objects, so the box must be clicked first to reveal its
        /// Tick or Cross child.
        /// </summary>
        static void Mark(int i, bool tick) { Click("Box " + i); Click((tick ? "Tick " : "Cross ") + i); }

        static string Sprite(int i) => GameObject.Find("Box " + i).GetComponent<Image>().sprite.name;

        static string Score => GameObject.Find("Score").GetComponent<Text>().text;

        static SceneData Data => Object.FindObjectOfType<SceneData>();

        [Fact]
        public void CheckScoresRightAnswersSavesThemAndRestartClears()
        {
            // Nothing is answered yet: 0 out of the totalScore of 2.
            Assert.Equal("0 / 2", Score);
            Mark(0, true);
            Mark(1, true);
            Assert.Equal("tick", Sprite(1));
            // After a choice, the tick child (child 0) is hidden again.
            Assert.False(GameObject.Find("Box 1").transform.GetChild(0).gameObject.activeSelf);

            // Box 0, a true statement ticked, scores, locks and keeps its tick. Box 1, a false
            // statement ticked, scores nothing, stays clickable and is reset to blank.
            Click("Check");
            Assert.Equal("1 / 2", Score);
            Assert.False(GameObject.Find("Box 0").GetComponent<Button>().interactable);
            Assert.True(GameObject.Find("Box 1").GetComponent<Button>().interactable);
            Assert.Equal("tick", Sprite(0));
            Assert.Equal("blank", Sprite(1));
            // After a check, the newest NextActivityEvent allows moving on, one attempt is counted
            // and the check clip is played.
            Assert.True(nextEvents[^1].isEnabled);
            Assert.Equal(1, Data.activityData.attempts);
            Assert.Equal("check", sounds[^1].audioClip.name);

            // The next visit restores the kept answer; the learner checks again to score it.
            SceneManager.LoadScene("TickCross");
            Host.Frame(2);
            // On the new visit the score starts again at 0, even though box 0's tick and hasPlayed
            // come back.
            Assert.Equal("0 / 2", Score);
            Assert.Equal("tick", Sprite(0));
            Assert.True(GameObject.Find("Box 0").GetComponent<DropDownScript>().hasPlayed);
            Assert.Equal("blank", Sprite(1));

            // Restart blanks the boxes and disables moving on, and the reload that follows shows
            // the kept answer is gone too.
            Click("Restart");
            Assert.Equal("blank", Sprite(0));
            Assert.False(nextEvents[^1].isEnabled);
            SceneManager.LoadScene("TickCross");
            Host.Frame(2);
            Assert.Equal("blank", Sprite(0));
            Assert.False(GameObject.Find("Box 0").GetComponent<DropDownScript>().hasPlayed);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void AMatchedFalseStatementLocksWithoutAPointAndFullScoreCompletes()
        {
            // Box 1 is crossed, which matches its false statement, so it locks without adding a
            // point: the 1 / 2 comes from box 0 alone.
            Mark(0, true);
            Mark(1, false);
            Click("Check");
            Assert.Equal("1 / 2", Score);
            Assert.False(GameObject.Find("Box 1").GetComponent<Button>().interactable);

            // A locked answer is not counted again; the last true one completes the activity.
            Mark(2, true);
            // Only box 2 adds to the score. At 2 of 2 the activity is completed, Check is disabled
            // and two attempts are recorded.
            Click("Check");
            Assert.Equal("2 / 2", Score);
            Assert.True(Data.activityData.isCompleted);
            Assert.False(GameObject.Find("Check").GetComponent<Button>().interactable);
            Assert.Equal(2, Data.activityData.attempts);
            Assert.Empty(Host.Errors);
        }
    }
}
