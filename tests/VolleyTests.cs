/*
 * Tests the volleyball question game in a scene that BuildScene wires by hand under an inactive
 * root and then activates. The scene has three canvases: player choice and start, questions with
 * three answer buttons and a Continue button, and a results list cloned from a hidden template.
 * The managers object is kept with DontDestroyOnLoad, so the saved state survives a second Load of
 * the scene. Answer drives one full shot: it picks a button by its label, waits, then presses
 * Continue. The tests check scoring, the results screen, Check All, both kinds of restart, and
 * resuming a game that was left in play.
 */
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using lib;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class VolleyTests : EngineTest
    {
        /// <summary>
        /// Each answer string lists its options separated by "#"; the first option is the one the
        /// tests score as right, and " ... " joins the two words of a two-blank answer.
        /// </summary>
        static readonly string[] Questions = { "I ____ a student.", "She ____ tea and ____ coffee.", "They ____ football.", "He ____ to school.", "We ____ happy.", "It ____ raining." };
        static readonly string[] Answers = { "am#is#are", "likes ... hates#like ... hate#liking ... hating", "play#plays#playing", "goes#go#going", "are#is#am", "is#are#am" };
        /// <summary>
        /// The test matches this sprite by reference (Assert.Same), not by name.
        /// </summary>
        static readonly Sprite Pressed = new Sprite { name = "pressed" };

        public VolleyTests()
        {
            // The managers outlive scene loads, so a second Load in the same test sees the first
            // game's saved state.
            Host.Build(() => Object.DontDestroyOnLoad(new GameObject("Managers", typeof(EventManager), typeof(MainSettings), typeof(SaveLoadManager))));
        }

        /// <summary>The volleyball scene with its first n questions, loaded as the lesson loads it.</summary>
        static void Load(int n)
        {
            // The builder captures n, so a reload keeps the number of questions unless Load is
            // called again with another n.
            Host.Scenes["Volley"] = () => BuildScene(n);
            SceneManager.LoadScene("Volley");
            // The scene needs two frames after loading before the tests read it.
            Host.Frame(2);
        }

        /// <summary>
        /// Names run from 0, for example "Choose0" and "Choose1", or "Player0" and "Player1".
        /// </summary>
        static GameObject[] Many(string name, Transform parent, int n, params System.Type[] types) =>
            Enumerable.Range(0, n).Select(i => UI(name + i, parent, types)).ToArray();

        /// <summary>
        /// The label child is named name + "Text", which the tests read as "Answer0Text" or
        /// "RestartText".
        /// </summary>
        static Button TextButton(string name, Transform parent)
        {
            Button b = UI(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
            UI(name + "Text", b.transform, typeof(Text));
            return b;
        }

        /// <summary>
        /// The root stays inactive until every field is set, so none of its components runs Awake
        /// or OnEnable before the wiring is complete.
        /// </summary>
        static void BuildScene(int n)
        {
            var sd = new GameObject("SceneData").AddComponent<SceneData>();
            sd.lessonID = "L1";
            sd.sceneID = "Volley";
            GameObject root = new GameObject("Game");
            root.SetActive(false);
            var main = root.AddComponent<CrazyGolfGameSceneScript>();
            // Only the first n questions and answers are kept, so Load(2) gives a two-question
            // game with a "2 / 2" top score.
            main.questionsArray = Questions.Take(n).ToArray();
            main.answersArray = Answers.Take(n).ToArray();
            main.CanvasStart = UI("CanvasStart", root.transform);
            main.CanvasGamePlay = UI("CanvasGamePlay", root.transform);
            main.CanvasResults = UI("CanvasResults", root.transform);
            main.StartSceneCamera = UI("StartCamera", root.transform);
            main.GamePlaySceneCamera = UI("GamePlayCamera", root.transform);
            main.SelectionPlayers = Many("SelectionPlayer", root.transform, 2);
            main.GamePlayPlayers = Many("Player", root.transform, 2, typeof(Animator));

            var start = main.CanvasStart.AddComponent<StartManager>();
            start.startBtn = TextButton("Start", start.transform);
            start.Ball = UI("Ball", root.transform, typeof(Animator));
            start.playerSelectionBtns = Many("Choose", start.transform, 2, typeof(Image), typeof(Button));
            var pressed = main.CanvasStart.AddComponent<CrazyGolfEnablePressedButton>();
            pressed.player1 = main.SelectionPlayers[0];
            pressed.player2 = main.SelectionPlayers[1];
            for (int i = 0; i < 2; i++)
            {
                // k copies the loop variable, because the lambdas would otherwise all see the
                // final i, which is 2.
                int k = i;
                Button b = start.playerSelectionBtns[i].GetComponent<Button>();
                // Selecting a player shows this pressed sprite on its button.
                b.spriteState = new SpriteState { pressedSprite = Pressed };
                pressed.PlayerSelectionButtons[i] = b;
                // ModeSelection runs first, then the pressed sprite is set, in the order the
                // listeners were added.
                b.onClick.AddListener(() => start.ModeSelection(k));
                b.onClick.AddListener(pressed.ChangeImageSpriteToPressedSprite);
            }

            var play = UI("GamePlay", root.transform).AddComponent<VolleyGamePlayManager>();
            play.questionPanel = UI("QuestionPanel", main.CanvasGamePlay.transform, typeof(CanvasGroup)).GetComponent<CanvasGroup>();
            play.questionText = UI("QuestionText", play.questionPanel.transform, typeof(Text)).GetComponent<Text>();
            play.answerButtons = Enumerable.Range(0, 3).Select(i => TextButton("Answer" + i, play.questionPanel.transform)).ToArray();
            play.continueButton = TextButton("Continue", main.CanvasGamePlay.transform);
            // The Continue animator lets the test see the "ContinueCome" state after a shot.
            play.continueButton.gameObject.AddComponent<Animator>();
            play.BallTargets = Many("BallTarget", root.transform, 2).Select(g => g.transform).ToArray();
            play.PlayerTargets = Many("PlayerTarget", root.transform, 2).Select(g => g.transform).ToArray();
            play.PlayModeVirtualCamera = UI("PlayCam", root.transform, typeof(CinemachineVirtualCamera));
            play.IdleVirtualCamera = UI("IdleCam", root.transform, typeof(CinemachineVirtualCamera));
            play.WinLoseVirtualCamera = UI("WinLoseCam", root.transform, typeof(CinemachineVirtualCamera));
            play.NetAnimator = UI("Net", root.transform, typeof(Animator));

            var results = UI("Results", root.transform).AddComponent<ResultsManager>();
            play.resultsManager = results;
            Transform panel = main.CanvasResults.transform;
            results.restartBtn = TextButton("Restart", panel);
            results.checkAllBtn = TextButton("CheckAll", panel);
            results.finalScoreText = UI("Score", panel, typeof(Text)).GetComponent<Text>();
            results.Scrollbar = UI("Scrollbar", panel, typeof(Scrollbar)).GetComponent<Scrollbar>();
            Transform list = UI("List", panel).transform;
            // The hidden template is cloned once per question as "Question1", "Question2" and so
            // on, and its answer texts appear under names like "Answer6_1".
            var template = UI("Template", list, typeof(QuestionContainer)).GetComponent<QuestionContainer>();
            template.gameObject.SetActive(false);
            results.finalPanelQuestionContainer = template.gameObject;
            template.questionText = UI("Text", template.transform, typeof(Text)).GetComponent<Text>();
            template.questionText.rectTransform.sizeDelta = new Vector2(400, 30);
            template.number = UI("Number", template.transform, typeof(Text)).GetComponent<Text>();
            template.dropdown = UI("Dropdown", template.transform, typeof(Image), typeof(Dropdown)).GetComponent<Dropdown>();
            template.dropdown.captionText = UI("Caption", template.dropdown.transform, typeof(Text)).GetComponent<Text>();
            // "..." is option 0, so an unanswered question shows "..." and the real answers come
            // after it.
            template.dropdown.options.Add(new Dropdown.OptionData("..."));
            template.correctSign = UI("Correct", template.transform);
            template.wrongSign = UI("Wrong", template.transform);
            template.correctSign.SetActive(false);
            template.wrongSign.SetActive(false);
            root.SetActive(true);
        }

        static MainManager Main => Object.FindObjectOfType<MainManager>();

        static void Click(string name) { Host.Click(GameObject.Find(name)); Host.Frame(); }

        static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

        static Animator Player(int i) => Main.GamePlayPlayers[i].GetComponent<Animator>();

        /// <summary>Chooses the answer shown with that text, waits out the shot and goes on.</summary>
        static void Answer(string text)
        {
            // First throws if no answer button shows that text, so a wrong label fails the test
            // here.
            Click(Enumerable.Range(0, 3).Select(i => "Answer" + i).First(b => Text(b + "Text") == text));
            Host.Advance(4.5f);
            Click("Continue");
            Host.Advance(1.1f);
        }

        /// <summary>
        /// Numbering is one-based: Result(1) is the first question.
        /// </summary>
        static QuestionContainer Result(int i) => GameObject.Find("Question" + i).GetComponent<QuestionContainer>();

        [Fact]
        public void AGameOfShotsThenResultsCheckAllAndTryAgain()
        {
            Load(6);
            Assert.True(Main.CanvasStart.activeSelf);
            Assert.False(Main.CanvasGamePlay.activeSelf);

            // Choosing player 1 shows SelectionPlayers[1], hides [0], and leaves its button
            // pressed and non-interactable.
            Click("Choose1");
            Assert.True(Main.SelectionPlayers[1].activeSelf);
            Assert.False(Main.SelectionPlayers[0].activeSelf);
            Assert.Same(Pressed, GameObject.Find("Choose1").GetComponent<Image>().sprite);
            Assert.False(GameObject.Find("Choose1").GetComponent<Button>().interactable);

            Click("Start");
            Host.Advance(1.1f);
            Assert.True(Main.CanvasGamePlay.activeSelf);
            Assert.True(Main.GamePlayPlayers[1].activeSelf);
            Assert.False(Main.GamePlayPlayers[0].activeSelf);
            Assert.Equal("I ____ a student.", Text("QuestionText"));
            // Starting the game counts the first attempt.
            Assert.Equal(1, Main.activityData.attempts);

            Click(Enumerable.Range(0, 3).Select(i => "Answer" + i).First(b => Text(b + "Text") == "am"));
            Host.Advance(2f);
            // A right answer plays "Win" on the chosen player; Continue returns it to "Idle" and
            // shows the next question.
            Assert.Equal("Win", Player(1).CurrentState);
            Assert.Equal("ContinueCome", GameObject.Find("Continue").GetComponent<Animator>().CurrentState);
            Click("Continue");
            Host.Advance(1.1f);
            Assert.Equal("Idle", Player(1).CurrentState);
            Assert.Equal("She ____ tea and ____ coffee.", Text("QuestionText"));

            Answer("like ... hate");
            Assert.Equal("They ____ football.", Text("QuestionText"));
            Answer("plays");
            Answer("go");
            Answer("is");

            // After the fifth shot the results list every question; the sixth was not played.
            Assert.True(Main.CanvasResults.activeSelf);
            // Only "am" was right: "like ... hate", "plays", "go" and "is" each miss the first
            // option, so the score is 1 / 6 and the button reads "TRY AGAIN".
            Assert.Equal("1 / 6", Text("Score"));
            Assert.Equal("TRY AGAIN", Text("RestartText"));
            Assert.True(Result(1).correctSign.activeSelf);
            Assert.True(Result(2).wrongSign.activeSelf);
            Assert.Equal("like ... hate", Result(2).dropdown.captionText.text);
            // The right answer "likes ... hates" is split at " ... " into one text per blank.
            Assert.Equal(new[] { "likes", "hates" }, Enumerable.Range(0, 2).Select(o => Result(2).questionText.transform.GetChild(o).GetComponent<Text>().text));
            Assert.Equal("...", Result(6).dropdown.captionText.text);
            Assert.True(GameObject.Find("CheckAll").GetComponent<Button>().interactable);

            Dropdown last = Result(6).dropdown;
            // Picks "are" in the sixth question, which was never played; Check All then grades it.
            last.value = last.options.FindIndex(o => o.text == "are");
            Click("CheckAll");
            // "are" stands first among the shuffled answers, after the template's "...": picked, it is graded.
            Assert.Equal("are", Main.givenAnswersArray[5]);
            Assert.True(Result(6).wrongSign.activeSelf);
            // Check All reveals the right answer "is" and leaves the score at 1 / 6.
            Assert.Equal("is", Text("Answer6_1"));
            Assert.Equal("1 / 6", Text("Score"));
            Assert.True(Main.activityData.isChecked);

            // Try again offers the wrong ones again; the right one keeps its answer and its point.
            Click("Restart");
            Host.Frame();
            Assert.False(Main.CanvasResults.activeSelf);
            // Try again removes the cloned rows, counts a second attempt, and starts on the first
            // wrong question.
            Assert.Null(GameObject.Find("Question1"));
            Assert.Equal(2, Main.activityData.attempts);
            Assert.Equal("She ____ tea and ____ coffee.", Text("QuestionText"));
            // The zero-based indexes 1 to 5 are the wrong and unplayed questions; question 0 keeps
            // "am" and its point.
            Assert.Equal(new List<int> { 1, 2, 3, 4, 5 }, Main.notAnsweredQuestionsList);
            Assert.Equal("am", Main.givenAnswersArray[0]);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void AFullScoreCompletesAndRestartGoesBackToTheStart()
        {
            Load(2);
            Click("Start");
            Host.Advance(1.1f);
            Answer("am");
            Answer("likes ... hates");
            Assert.Equal("2 / 2", Text("Score"));
            // A full score shows "RESTART" and turns off Check All.
            Assert.Equal("RESTART", Text("RestartText"));
            Assert.False(GameObject.Find("CheckAll").GetComponent<Button>().interactable);

            Assert.True(Main.activityData.isCompleted);
            Click("Restart");
            // This restart clears the score, the answers and completion, goes back to the start
            // canvas, and still counts a second attempt.
            Assert.False(Main.activityData.isCompleted);
            Assert.True(Main.CanvasStart.activeSelf);
            Assert.False(Main.CanvasGamePlay.activeSelf);
            Assert.False(Main.GamePlayPlayers[0].activeSelf);
            Assert.Equal(0, Main.activityData.score);
            Assert.Equal(2, Main.activityData.attempts);
            // All given answers are emptied, and both questions are marked unanswered again.
            Assert.Equal(new[] { "", "" }, Main.givenAnswersArray);
            Assert.Equal(new List<int> { 0, 1 }, Main.notAnsweredQuestionsList);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void TheAudioManagersRestartLoadsTheVolleyballSceneAgain()
        {
            Load(2);
            Host.Build(() => new GameObject("Audio", typeof(AudioManagerVolleyBall)));
            Object.FindObjectOfType<AudioManagerVolleyBall>().ReStart();
            Host.Frame(2);
            Assert.Equal("Volley", SceneManager.GetActiveScene().name);
            Assert.True(Main.CanvasStart.activeSelf);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void AGameLeftInPlayComesBackWithItsPlayerAndTheQuestionsLeft()
        {
            Load(6);
            Click("Choose1");
            Click("Start");
            Host.Advance(1.1f);
            Answer("am");

            Load(6);
            Assert.False(Main.CanvasStart.activeSelf);
            Assert.True(Main.CanvasGamePlay.activeSelf);
            Assert.True(Main.GamePlayPlayers[1].activeSelf);
            Assert.Equal("She ____ tea and ____ coffee.", Text("QuestionText"));
            Assert.Empty(Host.Errors);
        }
    }
}
