/*
 * Tests of two cannon exercises built in code. In mine carts each shot at a cart's crate answers
 * the group in view with that cart's word; in targets a shot at a target fills the blank of the
 * board's question. Cannon builds the shared exercise, camera, gun, trajectory, reload button and
 * bomb prefab, then Mine or Targets adds its controller and scene, waits out the intro and closes
 * the info panel. Touch turns a world point into screen touches, one phase per frame, through the
 * exercise camera, and Shoot is a drag, tap and release. Assertions read label colors, score
 * markers, totals, ammo text and the score stored in SaveMyData.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Adventure;

namespace Game.Tests
{
    /// <summary>The board's animator controller: "drop" on plays Word_drop, off plays Idle.</summary>
    public class BoardStates : MonoBehaviour
    {
        void Update()
        {
            var a = GetComponent<Animator>();
            bool dropped = a.GetCurrentAnimatorStateInfo(0).IsName("Word_drop");
            // Plays the other state only while the bool and the current state disagree, e.g. drop
            // set while in Idle starts Word_drop; once they agree nothing is played.
            if (a.GetBool("drop") != dropped) a.Play(dropped ? "Idle" : "Word_drop");
        }
    }

    /// <summary>The cannon exercises: mine carts (a word a cart, a category a group) and fill-in-the-blank targets.</summary>
    public class CannonTests : EngineTest
    {
        /// <summary>
        /// Set by Cannon and used by the touch, info and assertion helpers.
        /// </summary>
        ExZoomIn zoom;
        Gun gun;
        Camera cam;

        /// <summary>The exercise with its cannon (5 shots) at the origin, looking down z through its perspective camera.</summary>
        Transform Cannon(string name)
        {
            // Five shots are saved before building, so one shot leaves "4" in the ammo text.
            SaveMyData.MyVars.MySaveAmmo = 5;
            zoom = Exercise(name, null);
            // CloseInfo clicks this button to hide the info panel.
            Button("Close", zoom.InfoEx.transform, () => zoom.InfoEx.SetActive(false));
            Add<PlayerCollectablesInventory>("Inventory").MyAmmoUI = Text("Ammo", null);
            cam = Add<Camera>("ExCamera", zoom.transform);
            // Touch maps world points to the screen with this perspective camera, so the points
            // the tests aim at are given in world space.
            cam.orthographic = false;
            gun = Go("Gun", zoom.transform, typeof(Animator), typeof(Gun)).GetComponent<Gun>();
            gun.anim = gun.GetComponent<Animator>();
            gun.rayCamera = cam;
            gun.start = Go("Muzzle", gun.transform);
            // The muzzle sits one unit in front of the gun.
            gun.start.transform.localPosition = Vector3.forward;
            gun.traj = Add<LineRenderer>("Arc", gun.transform);
            gun.traj.gameObject.AddComponent<Trajectory>().velocity = 50;
            gun.ammoUI = Text("AmmoUI", zoom.transform);
            gun.infoUI = zoom.InfoEx;
            // The click runs zoom.EmptyAmmo, then gun.UpdateBullets; the button starts disabled,
            // and the first test expects it enabled when the ammo is gone and "10" shots after the
            // click.
            gun.Reload = Button("Reload", zoom.transform, zoom.EmptyAmmo);
            gun.Reload.onClick.AddListener(gun.UpdateBullets);
            gun.Reload.interactable = false;
            gun.ReloadAnim = Off("ReloadAnim", zoom.transform);
            // The bomb prefab is tagged "Bomb" and carries its own explosion and sparkle effects.
            GameObject bomb = Host.Prefab("Bomb", typeof(Rigidbody), typeof(SphereCollider), typeof(MeshRenderer), typeof(Bomb));
            bomb.tag = "Bomb";
            bomb.GetComponent<Bomb>().explosion = Add<ParticleSystem>("Explosion", bomb.transform);
            bomb.GetComponent<Bomb>().sparkles = Add<ParticleSystem>("Sparkles", bomb.transform);
            gun.bullet = bomb;
            return zoom.transform;
        }

        /// <summary>The score panel: a title, the total, and a marker (number, tick, cross) a question.</summary>
        static GameObject Score(Transform parent, int count)
        {
            GameObject score = Go("Score", parent, typeof(RectTransform));
            // Title and Total come first, so the marker of question q is child q + 2.
            Go("Title", score.transform);
            Text("Total", score.transform);
            for (int i = 0; i < count; i++)
            {
                GameObject m = Go("Marker" + i, score.transform, typeof(RectTransform));
                Go("Number", m.transform);
                Off("Right", m.transform);
                Off("Wrong", m.transform);
            }
            return score;
        }

        /// <summary>
        /// Question 1, for example, reads child 3, Marker1, and returns whether its Right, Wrong or
        /// Number child is active.
        /// </summary>
        static bool Marked(GameObject score, int question, string mark) => score.transform.GetChild(question + 2).Find(mark).gameObject.activeSelf;

        /// <summary>Touches at the world point, a frame a phase, and lets a shot fly and the cannon reload.</summary>
        void Touch(Vector3 at, params TouchPhase[] phases)
        {
            foreach (TouchPhase phase in phases)
            {
                // Each phase is one touch in its own frame at the screen point of the world
                // position.
                Input.AddTouch(new Touch { phase = phase, position = cam.WorldToScreenPoint(at) });
                Host.Frame();
            }
            // The second lets a shot land and the cannon reload.
            Host.Advance(1);
        }

        /// <summary>Aims with a drag, then taps.</summary>
        void Shoot(Vector3 at) => Touch(at, TouchPhase.Moved, TouchPhase.Began, TouchPhase.Ended);

        /// <summary>
        /// The next box sits below the row of carts or targets; the restart box of the targets sits
        /// above, at y 5.5.
        /// </summary>
        static readonly Vector3 NextAt = new Vector3(0, -5.5f, 10);

        void CloseInfo()
        {
            Host.Click(zoom.InfoEx.transform.Find("Close").gameObject);
            Host.Frame();
        }

        // ---- Mine carts ----

        GameControllerShoot mine;

        /// <summary>Three groups of three carts, 4.82 apart, each sliding one step left into view at x 0.</summary>
        void Mine()
        {
            string[][] triads = { new[] { "ran", "run", "runs" }, new[] { "ate", "eat", "eats" }, new[] { "saw", "see", "sees" } };
            Stage();
            Host.Build(() =>
            {
                Transform root = Cannon("Carts");
                mine = Add<GameControllerShoot>("Game", root);
                mine.gun = gun;
                mine.traj = gun.traj;
                mine.doors = Add<Animator>("Doors", root);
                mine.doors.enabled = false;
                mine.solvedText = Text("Solved", root);
                mine.category = Text("Category", root);
                mine.categoriesList = new List<string> { "Past", "Present", "He / she" };
                mine.words = triads.Select(t => new WordSet { triad = t }).ToArray();
                mine.restartBox = Button("Restart", root).gameObject;
                mine.score = Score(root, 3);
                mine.currentUI = Go("Current", root, typeof(RectTransform));
                // Selector buttons pass groups 1 to 3, so wordSelectors[2] goes to the third
                // group, "He / she".
                mine.wordSelectors = Enumerable.Range(1, 3).Select(i => Button("Group" + i, root, () => mine.SlideCartsButton(i))).ToArray();
                // The Buttons component on each selector makes the cursor show while over it.
                foreach (Button b in mine.wordSelectors) b.gameObject.AddComponent<Buttons>().gun = gun;
                mine.carts = Go("Carts", Go("Mine", root).transform).transform;
                for (int g = 0; g < 3; g++)
                {
                    Transform group = Go("Group" + g, mine.carts, typeof(CartGroup)).transform;
                    // Group g starts at x 4.82 * (g + 1), with carts at y 2.5, 0 and -2.5 and z
                    // 10; one 4.82 step left brings group 0 to x 0, while group 1 at 9.64 needs
                    // two.
                    for (int i = 0; i < 3; i++) Cart(group, new Vector3(4.82f * (g + 1), 2.5f - 2.5f * i, 10));
                }
                var next = Box("Next", root, NextAt, Vector3.one * 1.5f, "Default", typeof(Animator), typeof(NextBox)).GetComponent<NextBox>();
                next.gm = mine;
                next.anim = next.GetComponent<Animator>();
            });
            Host.Advance(1.6f);
            CloseInfo();
        }

        /// <summary>A cart: its crate on top of its body, the crate's mesh, the lock overlay and the word.</summary>
        void Cart(Transform group, Vector3 at)
        {
            var cart = Go("Cart", group, typeof(Animator), typeof(Cart)).GetComponent<Cart>();
            cart.transform.position = at;
            cart.gm = mine;
            // One slide moves a cart by the spacing between groups.
            cart.moveOffset = new Vector3(4.82f, 0, 0);
            Transform frame = Go("Frame", Go("Body", cart.transform).transform).transform;
            // The crate sits 0.5 above the cart's origin, the point CrateOf aims at.
            var crate = Box("Crate", frame, at + Vector3.up * 0.5f, Vector3.one * 1.5f, "Default", typeof(Rigidbody), typeof(Crate)).GetComponent<Crate>();
            crate.tag = "Crate";
            crate.GetComponent<Rigidbody>().useGravity = false; // the stand-in has no contacts to rest it in the cart
            // The body sits 0.8 below the cart's origin; the first test shoots there to show a
            // body hit counts as a crate hit.
            var body = Box("CartBody", frame, at + Vector3.down * 0.8f, new Vector3(2, 1, 2), "Default", typeof(CartBody)).GetComponent<CartBody>();
            Go("Wheels", body.transform);
            Go("Rim", body.transform);
            Transform marks = Go("Marks", body.transform).transform;
            Go("Tick", marks);
            Go("Shine", marks);
            // Crate and body share the cross-out mark and the cart they answer for.
            crate.crossOut = body.crossOut = Off("Cross", marks);
            crate.cart = body.cart = cart;
            // Body is the cart's first child and CrateMesh its second, the index CrateShown reads.
            crate.crateMesh = Go("CrateMesh", cart.transform, typeof(SkinnedMeshRenderer));
            cart.lockCanvas = Off("Lock", cart.transform);
            cart.label = Text("Label", cart.transform);
        }

        /// <summary>
        /// Single throws unless exactly one cart with that word sits at x 0.
        /// </summary>
        Cart InView(string word) => Object.FindObjectsOfType<Cart>().Single(c => c.label.text == word && Mathf.Abs(c.transform.position.x) < 0.01f);

        static bool CrateShown(Cart c) => c.transform.GetChild(1).GetComponent<SkinnedMeshRenderer>().enabled;

        static Vector3 CrateOf(Cart c) => c.transform.position + Vector3.up * 0.5f;

        [Fact]
        public void MineCartsRightAndWrongHitsNextTheEndAndRestart()
        {
            Mine();
            Assert.Equal("0/3", mine.solvedText.text);
            Assert.Equal("Past", mine.category.text);

            // The right word of the first group.
            Cart ran = InView("ran");
            Shoot(CrateOf(ran));
            Assert.Equal(Color.green, ran.label.color);
            Assert.Equal("1/3", mine.solvedText.text);
            Assert.True(Marked(mine.score, 0, "Right"));
            Assert.False(CrateShown(ran));
            Assert.True(InView("run").lockCanvas.activeSelf);
            // One of the five shots is spent.
            Assert.Equal("4", gun.ammoUI.text);

            // The next box slides the second group in; a wrong word there.
            Shoot(NextAt);
            Assert.Equal("Present", mine.category.text);
            Cart eats = InView("eats");
            Shoot(CrateOf(eats));
            Assert.Equal(Color.red, eats.label.color);
            Assert.Equal("1/3", mine.solvedText.text);
            Assert.True(Marked(mine.score, 1, "Wrong"));

            // The last group answered, the exercise ends with its score; Reload is offered at no ammo.
            Shoot(NextAt);
            Shoot(CrateOf(InView("saw")));
            Host.Advance(0.5f);
            Assert.Equal("2/3", mine.solvedText.text);
            Assert.True(zoom.Award.activeSelf);
            // The stored score is the number of groups solved, 2 of 3, under level 0 and exercise
            // 0.
            Assert.Equal(2, SaveMyData.MyVars.MyScoreAnaLvl[0][0]);
            Assert.True(gun.Reload.interactable);
            Assert.True(gun.ReloadAnim.activeSelf);
            Host.Click(gun.Reload.gameObject);
            Assert.Equal("10", gun.ammoUI.text);

            // Restart rebuilds the wrong group only and slides it back into view.
            Host.Click(mine.restartBox);
            // After the restart only the wrongly answered group is reset; the right mark of the
            // first group stays.
            Host.Advance(1.6f);
            Assert.False(zoom.Award.activeSelf);
            Assert.Equal("2/3", mine.solvedText.text);
            Assert.Equal("Present", mine.category.text);
            Assert.False(Marked(mine.score, 1, "Wrong"));
            Assert.True(Marked(mine.score, 0, "Right"));
            Cart ate = InView("ate");
            Assert.Equal(Color.white, ate.label.color);
            Assert.True(CrateShown(ate));

            // A hit on the cart's body counts as on its crate.
            Shoot(ate.transform.position + Vector3.down * 0.8f);
            Host.Advance(0.5f);
            Assert.Equal(Color.green, ate.label.color);
            Assert.False(CrateShown(ate));
            Assert.Equal("3/3", mine.solvedText.text);
            Assert.Equal(3, SaveMyData.MyVars.MyScoreAnaLvl[0][0]);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void MineCartsADragAimsWithoutFiringAnAnsweredGroupTakesNoSecondHitAndSelectorsGoToAGroup()
        {
            Mine();
            Vector3 runs = CrateOf(InView("runs"));
            // Began, Moved, Ended in that order only aims: no shot is spent and the gun turns to
            // the point, as the gun sits at the origin.
            Touch(runs, TouchPhase.Began, TouchPhase.Moved, TouchPhase.Ended);
            Assert.Equal("5", gun.ammoUI.text);
            Assert.True(gun.transform.rotation == Quaternion.LookRotation(runs));

            Shoot(CrateOf(InView("runs")));
            // The first group was answered wrong with "runs", so the hit on "ran" is ignored,
            // though both shots spend ammo, leaving 3.
            Shoot(CrateOf(InView("ran")));
            Assert.Equal("0/3", mine.solvedText.text);
            Assert.Equal(Color.white, InView("ran").label.color);
            Assert.True(Marked(mine.score, 0, "Wrong"));
            Assert.Equal("3", gun.ammoUI.text);

            // A word selector goes straight to its group; the cursor shows over the selectors only.
            Host.Click(mine.wordSelectors[2].gameObject);
            Assert.True(Cursor.visible);
            Host.PointerExit();
            // The cursor hides again once the pointer leaves the selector.
            Assert.False(Cursor.visible);
            Assert.Equal("He / she", mine.category.text);
            Assert.Empty(Host.Errors);
        }

        // ---- Targets ----

        GameControllerTargets board;

        /// <summary>Two questions, three targets in a row under the board, the next box below them, the restart box above.</summary>
        void Targets()
        {
            Stage();
            Host.Build(() =>
            {
                Transform root = Cannon("Targets");
                board = Add<GameControllerTargets>("Game", root);
                board.gun = gun;
                board.traj = gun.traj;
                board.board = Go("Board", root, typeof(Animator), typeof(BoardStates));
                // Each question's blank lines up with the triad at the same index.
                board.questions = new[] { "The cat ___ on the mat.", "Dogs ___ at night." };
                board.words = new[] { new WordSet { triad = new[] { "sat", "sit", "sits" } }, new WordSet { triad = new[] { "bark", "barks", "barking" } } };
                board.QuestionText = Text("Question", Go("Canvas", board.board.transform, typeof(RectTransform)).transform);
                board.QuestionText.rectTransform.sizeDelta = new Vector2(600, 40);
                board.score = Score(root, 2);
                board.currentUI = Go("Current", root, typeof(RectTransform));
                board.restartButton = Button("Restart", root).gameObject;
                board.wordSelectors = Enumerable.Range(0, 2).Select(i => Button("Question" + i, root, () => board.SlideQuestion(i))).ToArray();
                board.targets = Go("Targets", root);
                board.targetsText = new Text[3];
                for (int i = 0; i < 3; i++)
                {
                    // Target i stands at x 3 * i - 3, so the three targets are at -3, 0 and 3, ten
                    // units down z.
                    var t = Box("Target" + i, board.targets.transform, new Vector3(3 * i - 3, 0, 10), Vector3.one * 2, "Default", typeof(Animator), typeof(Target)).GetComponent<Target>();
                    Go("Mesh", t.transform, typeof(MeshRenderer));
                    Transform panel = Go("Panel", Go("Canvas", t.transform).transform).transform;
                    Go("Back", panel);
                    // The word text is nested under the target, which Showing reaches through
                    // GetComponentInParent.
                    board.targetsText[i] = Text("Word", Go("Label", panel).transform);
                    t.lockCanvas = Off("Lock", t.transform);
                    t.gm = board;
                }
                var next = Box("Next", root, NextAt, Vector3.one * 1.5f, "Default", typeof(Animator), typeof(NextBoxTargets)).GetComponent<NextBoxTargets>();
                next.gm = board;
                next.anim = next.GetComponent<Animator>();
                // The restart box sits above the row, mirroring the next box below it.
                var restart = Box("RestartBox", root, new Vector3(0, 5.5f, 10), Vector3.one * 1.5f, "Default", typeof(Animator), typeof(RestartBoxTargets)).GetComponent<RestartBoxTargets>();
                restart.gm = board;
                restart.anim = restart.GetComponent<Animator>();
            });
            Host.Advance(2.2f);
            CloseInfo();
        }

        /// <summary>
        /// Single requires exactly one target showing the word.
        /// </summary>
        Target Showing(string word) => board.targetsText.Single(t => t.text == word).GetComponentInParent<Target>();

        /// <summary>
        /// The test expects an active object named Answer1 holding the filled blank.
        /// </summary>
        Text Blank() => GameObject.Find("Answer1").GetComponent<Text>();

        string Total() => board.score.transform.Find("Total").GetComponent<Text>().text;

        [Fact]
        public void TargetsFillTheBlanksRightAndWrongNextTheEndAndRestart()
        {
            Targets();
            // The board shows the question with a longer blank and a trailing space.
            Assert.Equal("The cat _______ on the mat. ", board.QuestionText.text);

            Target sat = Showing("sat");
            Shoot(sat.transform.position);
            Assert.Equal("sat", Blank().text);
            Assert.Equal(Color.green, Blank().color);
            Assert.Equal("1/2", Total());
            Assert.True(Marked(board.score, 0, "Right"));

            // The next box brings the second question.
            Shoot(NextAt);
            Host.Advance(1.5f);
            Assert.Equal("Dogs __________ at night. ", board.QuestionText.text);
            // The new question starts with an empty blank.
            Assert.Equal("", Blank().text);

            // A wrong word ends the exercise with its score.
            Shoot(Showing("barking").transform.position);
            Assert.Equal("barking", Blank().text);
            Assert.Equal(Color.red, Blank().color);
            Assert.Equal("1/2", Total());
            Assert.True(Marked(board.score, 1, "Wrong"));
            // The exercise ends on the wrong answer of its last question, storing 1 of 2.
            Assert.True(zoom.Award.activeSelf);
            Assert.Equal(1, SaveMyData.MyVars.MyScoreAnaLvl[0][0]);

            // Restart clears the wrong question only and brings it back.
            Host.Click(board.restartButton);
            // Restart clears only the wrongly answered question and brings it back for a new shot.
            Host.Advance(2.2f);
            Assert.Equal("1/2", Total());
            Assert.False(Marked(board.score, 1, "Wrong"));
            Assert.StartsWith("Dogs", board.QuestionText.text);
            Assert.Equal("", Blank().text);
            Shoot(Showing("bark").transform.position);
            Assert.Equal("2/2", Total());
            Assert.Equal(2, SaveMyData.MyVars.MyScoreAnaLvl[0][0]);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void TargetsSelectorShowsAnAnsweredQuestionAndTheRestartBoxWithNoWrongAnswerClearsAll()
        {
            Targets();
            Shoot(Showing("sat").transform.position);
            Shoot(NextAt);
            Host.Advance(1.5f);
            // The first selector brings back the answered question with its word filled and the
            // other targets locked.
            Host.Click(board.wordSelectors[0].gameObject);
            Host.Frame();
            Assert.StartsWith("The cat", board.QuestionText.text);
            Assert.Equal("sat", Blank().text);
            Assert.True(Showing("sit").lockCanvas.activeSelf);

            // Shooting the restart box with no wrong answer clears every question, dropping the
            // total to 0/2 and unlocking the targets.
            Shoot(new Vector3(0, 5.5f, 10));
            Host.Advance(1.5f);
            Assert.Equal("0/2", Total());
            Assert.False(Marked(board.score, 0, "Right"));
            Assert.StartsWith("The cat", board.QuestionText.text);
            Assert.Equal("", Blank().text);
            Assert.False(Showing("sit").lockCanvas.activeSelf);
            Assert.Empty(Host.Errors);
        }
    }
}
