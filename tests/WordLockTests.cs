/*
 * Tests the word lock puzzle: the constructor builds a zoom-in exercise with a door, one animator
 * per lock, a world lock that opens a container, and a container holding two four-dial locks plus
 * a navigation entry for each. Tests click the world lock, turn dials by clicking their screen
 * positions, then check each lock and move on. Once every lock is checked, the container closes
 * and the door animates. The tests follow the score text, each entry's right and wrong marks and
 * the saved score, and what restart resets.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Adventure;

namespace Game.Tests
{
    public class WordLockTests : EngineTest
    {
        readonly LocksContainer container;
        readonly LockedItem item;

        /// <summary>A lock's four dials, each with four faces, in a row at y 0.</summary>
        static Lock MakeLock(string name, Transform parent, string phrase)
        {
            // The phrase's parts are split on "|"; in the built phrase the first word is
            // capitalised and a closing punctuation part joins the last word, so
            // "the|cat|sat|down|." reads "The cat sat down.".
            var l = Off(name, parent).AddComponent<Lock>();
            l.phrase = phrase;
            l.splittedPhraseList = new List<string>();
            l.staticKeyElements = new List<int>();
            l.keyElementsList = new List<KeyElement>();
            for (int i = 0; i < 4; i++)
            {
                // Dial i sits at x = 100·i, y = 0, where Turn clicks; dial 2 is at (200, 0).
                var k = Box("Dial" + i, l.transform, new Vector3(100 * i, 0, 0), Vector3.one * 50, "Default", typeof(KeyElement)).GetComponent<KeyElement>();
                // Four faces per dial, so TurnTo's four forward turns cover one full cycle.
                k.textArray = Enumerable.Range(0, 4).Select(f => Text("Face" + f, k.transform)).ToArray();
                l.keyElementsList.Add(k);
            }
            return l;
        }

        public WordLockTests()
        {
            Stage();
            // The objects are built inside a lambda, and C# does not let a lambda assign a
            // readonly field, so locals carry them out to the fields.
            LocksContainer c = null;
            LockedItem li = null;
            Host.Build(() =>
            {
                ExZoomIn z = Exercise("Locks", null);
                li = Add<LockedItem>("Door", z.transform);
                li.door = Go("DoorBody", li.transform, typeof(Animator));
                // One animator per lock, in locksArray order: the right lock's plays its open
                // state and the wrong one's plays nothing.
                li.locks = new List<GameObject> { Go("Lock0", li.transform, typeof(Animator)), Go("Lock1", li.transform, typeof(Animator)) };
                li.restartBtn = Button("Restart", z.transform);
                // The world lock is clicked at (0, 300), away from the dial row at y 0.
                var open = Box("WorldLock", z.transform, new Vector3(0, 300, 0), Vector3.one * 50, "Default", typeof(OpenLock)).GetComponent<OpenLock>();
                open.ShineLock = Go("Shine", open.transform);

                c = Off("Container", z.transform).AddComponent<LocksContainer>();
                open.locksContainer = li.locksContainer = c;
                c.lockedItem = li;
                c.locksArray = new[] { MakeLock("The cat", c.transform, "the|cat|sat|down|."), MakeLock("A dog", c.transform, "a|dog|ran|away|!") };
                c.nextLockBtn = Button("Next", c.transform);
                c.previousLockBtn = Button("Previous", c.transform);
                c.checkBtn = Button("Check", c.transform);
                c.correctPhraseImage = Add<Image>("Right", c.transform);
                c.wrongPhraseImage = Add<Image>("Wrong", c.transform);
                c.createdPhrase = Text("Phrase", c.transform);
                c.scoreText = Text("Score", c.transform);
                c.currentQUI = Go("Current", c.transform);
                c.InfoLocks = Off("InfoLocks", c.transform);
                c.UINavigation = new List<GameObject>();
                for (int i = 0; i < 2; i++)
                {
                    // Each entry's children stay in a fixed order, 0 the Go button, 1 the Right
                    // mark and 2 the Wrong mark, which Mark reads by index.
                    GameObject nav = Go("Nav" + i, c.transform);
                    Button("Go", nav.transform);
                    Off("Right", nav.transform);
                    Off("Wrong", nav.transform);
                    c.UINavigation.Add(nav);
                }
            });
            container = c;
            item = li;
            Host.Advance(2);
        }

        static void Click(Button b)
        {
            Host.Click(b.gameObject);
            // One frame lets the button's handler take effect.
            Host.Frame();
        }

        static void Turn(int dial, int button = 0)
        {
            Host.MouseClick(new Vector2(100 * dial, 0), button);
            // The 0.6 s wait lets a dial's turn finish before the next click or assertion; mouse
            // button 1 turns the dial back.
            Host.Advance(0.6f);
        }

        /// <summary>Turns the dial forward until it shows the word.</summary>
        static void TurnTo(Lock l, int dial, string word)
        {
            KeyElement k = l.keyElementsList[dial];
            // Stops once the shown face reads the word, or after four turns if no face does.
            for (int i = 0; i < 4 && k.textArray[k.currentRotationState].text != word; i++) Turn(dial);
        }

        /// <summary>
        /// Child 1 is the Right mark and child 2 the Wrong mark.
        /// </summary>
        bool Mark(int nav, int child) => container.UINavigation[nav].transform.GetChild(child).gameObject.activeSelf;

        [Fact]
        public void ARightAndAWrongLockOpenTheDoorWithTheScoreAndRestartReopensTheWrongOne()
        {
            // Clicking the world lock opens the container, with the first lock already shuffled
            // out of its right order.
            Host.MouseClick(new Vector2(0, 300));
            Assert.True(container.gameObject.activeSelf);
            Lock first = container.locksArray[0], second = container.locksArray[1];
            Assert.NotEqual("The cat sat down.", first.createdPhraseSoFar);
            Assert.Equal("0/2", container.scoreText.text);
            // Two words to shuffle and the ending: the only other order.
            Lock birds = MakeLock("Birds", null, "birds|can|fly|!");
            birds.gameObject.SetActive(true);
            Assert.Equal("Birds fly can!", birds.createdPhraseSoFar);
            // One word to shuffle: it cannot move, and the lock is built all the same.
            Lock cat = MakeLock("Cat", null, "the|cat|.");
            cat.gameObject.SetActive(true);
            Assert.Equal("The cat.", cat.createdPhraseSoFar);

            // Dial 0 already shows "The", so only dials 1 to 3 are turned.
            TurnTo(first, 1, "cat");
            TurnTo(first, 2, "sat");
            TurnTo(first, 3, "down.");
            Assert.Equal("The cat sat down.", first.createdPhraseSoFar);
            // A right check adds a point, copies the phrase, lights the first entry's Right mark
            // and disables checking for this lock.
            Click(container.checkBtn);
            Assert.Equal("1/2", container.scoreText.text);
            Assert.Equal("The cat sat down.", container.createdPhrase.text);
            Assert.True(Mark(0, 1));
            Assert.True(container.correctPhraseImage.gameObject.activeSelf);
            Assert.False(container.checkBtn.interactable);

            Click(container.nextLockBtn);
            Assert.False(first.gameObject.activeSelf);
            string before = second.createdPhraseSoFar;
            // A back turn on dial 1 changes the phrase but leaves the third word, on dial 2,
            // unchanged.
            Turn(1, 1);
            Assert.NotEqual(before, second.createdPhraseSoFar);
            Assert.Equal(before.Split(' ')[2], second.createdPhraseSoFar.Split(' ')[2]);
            // Three turns more back bring the dial's three words round to the same one.
            string back = second.createdPhraseSoFar;
            for (int i = 0; i < 3; i++) Turn(1, 1);
            Assert.Equal(back, second.createdPhraseSoFar);
            // A wrong check leaves the score and lights the second entry's Wrong mark.
            Click(container.checkBtn);
            Assert.Equal("1/2", container.scoreText.text);
            Assert.True(Mark(1, 2));
            Assert.True(container.wrongPhraseImage.gameObject.activeSelf);

            // Every lock is checked: the right one and the door open, and the score is kept.
            Host.Advance(2.1f);
            Assert.False(container.gameObject.activeSelf);
            Assert.Equal("Lock_Small_OPEN", item.locks[0].GetComponent<Animator>().CurrentState);
            Assert.Null(item.locks[1].GetComponent<Animator>().CurrentState);
            Assert.Equal("Open", item.door.GetComponent<Animator>().CurrentState);
            // After another 1.1 s restart becomes clickable, and score and total are saved at
            // [0][0].
            Host.Advance(1.1f);
            Assert.True(item.restartBtn.interactable);
            Assert.Equal(1, SaveMyData.MyVars.MyScoreAnaLvl[0][0]);
            Assert.Equal(2, SaveMyData.MyVars.MyTotalAnaLvl[0][0]);

            // Restart closes the door and reopens only the wrong lock.
            Click(item.restartBtn);
            // Restart replays the door's Close state and reopens only the wrong lock, keeping the
            // first lock unlocked, its Right mark and the 1/2 score.
            Host.Advance(1.2f);
            Assert.Equal("Close", item.door.GetComponent<Animator>().CurrentState);
            Assert.True(container.gameObject.activeSelf);
            Assert.True(second.gameObject.activeSelf);
            Assert.True(container.checkBtn.interactable);
            Assert.True(first.unlocked);
            Assert.False(Mark(1, 2));
            Assert.True(Mark(0, 1));
            Assert.Equal("1/2", container.scoreText.text);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void AfterAFullScoreRestartRelocksEveryLock()
        {
            Host.MouseClick(new Vector2(0, 300));
            foreach (Lock l in container.locksArray)
            {
                // correctPhrase split on spaces gives the word each dial from 1 to 3 must show,
                // such as "cat", "sat" and "down." for the first lock.
                string[] words = l.correctPhrase.Split(' ');
                for (int d = 1; d < 4; d++) TurnTo(l, d, words[d]);
                Click(container.checkBtn);
                Click(container.nextLockBtn);
            }
            Assert.Equal("2/2", container.scoreText.text);
            Host.Advance(3.2f);
            Assert.Equal(2, SaveMyData.MyVars.MyScoreAnaLvl[0][0]);

            Click(item.restartBtn);
            // With every lock right, restart resets all: score 0/2, the second animator back in
            // its Lock state, both locks' flags and marks cleared and the first lock shuffled
            // again.
            Host.Advance(1.5f);
            Assert.Equal("0/2", container.scoreText.text);
            Assert.Equal("Lock", item.locks[1].GetComponent<Animator>().CurrentState);
            Assert.All(container.locksArray, l => Assert.False(l.unlocked || l.isChecked));
            Assert.False(Mark(0, 1));
            Assert.NotEqual(container.locksArray[0].correctPhrase, container.locksArray[0].createdPhraseSoFar);
            Assert.Empty(Host.Errors);
        }
    }
}
