/*
 * Drives drag-and-drop activities through the engine host: each test registers a scene builder
 * under an id, loads it, moves items with simulated drags and clicks, then checks each item's
 * parent, the score text, colours and sprites. Scene registers the builder and loads it. Item and
 * Panel append to the activity's drag and drop lists, and Item finds the "Drags" panel by name, so
 * both must run inside the fill callback after Scene has made that panel. Loading the same id
 * again rebuilds the scene, which lets the tests check what is restored across loads and what
 * Restart undoes.
 */
using System;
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
    public class DragDropTests : EngineTest
    {
        /// <summary>
        /// Given to the activity as its correct colour; the tests expect a correctly filled slot's
        /// image to show it after Check.
        /// </summary>
        static readonly Color32 Green = new Color32(0, 200, 0, 255);
        /// <summary>
        /// Child colour for Jar1; the jar test expects an item dropped there to take it until Check
        /// sends the item home white.
        /// </summary>
        static readonly Color32 Blue = new Color32(0, 0, 200, 255);

        /// <summary>A scene with the control panel, the activity and its starting panel "Drags"; fill adds its items.</summary>
        static void Scene(string id, int total, System.Type activityType, Action<Transform, DragDrop> fill)
        {
            // Registered under the id so that SceneManager.LoadScene(id) in Load runs it; each
            // later Load of the same id in a test rebuilds the scene from this same closure.
            Host.Scenes[id] = () =>
            {
                var sd = new GameObject("SceneData").AddComponent<SceneData>();
                sd.lessonID = "L1";
                sd.sceneID = id;
                sd.activityData.totalScore = total;
                Transform canvas = UI("Canvas", null, typeof(Canvas)).transform;
                var control = UI("ControlPanel", canvas).AddComponent<ControlPanel>();
                control.checkButton = UI("Check", control.transform, typeof(Image), typeof(Button)).GetComponent<Button>();
                control.restartButton = UI("Restart", control.transform, typeof(Image), typeof(Button)).GetComponent<Button>();
                control.scoreText = UI("Score", control.transform, typeof(Text)).GetComponent<Text>();
                // AddComponent with the given type lets one builder make a plain DragDrop,
                // DragDropBees or Category; the cast needs the type to derive from DragDrop.
                var dd = (DragDrop)new GameObject("Activity").AddComponent(activityType);
                dd.correctColor = Green;
                dd.dragsList = new List<GameObject>();
                dd.dropsList = new List<GameObject>();
                // Made before fill runs, because Item looks this panel up by name with
                // GameObject.Find and parents every item under it.
                UI("Drags", canvas);
                fill(canvas, dd);
            };
            WordSearchScene.CreateManagers();
            Load(id);
        }

        static void Load(string id)
        {
            SceneManager.LoadScene(id);
            // Runs two frames after the load request; every lookup that follows a Load relies on
            // the scene being in place by then.
            Host.Frame(2);
        }

        static GameObject Item(DragDrop dd, string name, int pairId, string text, System.Type drag)
        {
            // The starting panel is the item's home: an item that is sent back reports "Drags" as
            // its parent name in the tests.
            GameObject go = UI(name, G("Drags").transform, typeof(Image), typeof(CanvasGroup), drag);
            // Matched against the panel's PairId; in the tests an item counts as correct only on a
            // panel with the same id, e.g. A (1) scores on Slot1 but not on Slot2.
            go.GetComponent<Drag>().PairId = pairId;
            // The label is the item's first child, which Label reads with GetChild(0).
            UI("Label", go.transform, typeof(Text)).GetComponent<Text>().text = text;
            dd.dragsList.Add(go);
            return go;
        }

        static T Panel<T>(DragDrop dd, Transform canvas, string name, int pairId) where T : DropPanel
        {
            // The tests read blocksRaycasts from this CanvasGroup to see whether a filled panel
            // still takes drops.
            var panel = UI(name, canvas, typeof(Image), typeof(CanvasGroup), typeof(T)).GetComponent<T>();
            panel.PairId = pairId;
            dd.dropsList.Add(panel.gameObject);
            return panel;
        }

        /// <summary>Three slots (the first capitalizes, the third takes only "verb" items) and items A, B, C.</summary>
        static void Slots(System.Type activityType) => Scene("Slots", 3, activityType, (canvas, dd) =>
        {
            // The test expects A's label "the cat" to read "The cat" after a checked drop here,
            // and Restart to make it lowercase again.
            Panel<DropPanel>(dd, canvas, "Slot1", 1).capitalize = true;
            Panel<DropPanel>(dd, canvas, "Slot2", 2);
            // Only C shares the "verb" group, and the tests expect A dropped here to stay in
            // "Drags".
            Panel<DropPanel>(dd, canvas, "Slot3", 3).Group = "verb";
            Item(dd, "A", 1, "the cat", typeof(Drag));
            Item(dd, "B", 2, "on the mat", typeof(Drag));
            Item(dd, "C", 3, "sits", typeof(Drag)).GetComponent<Drag>().Group = "verb";
            if (dd is DragDropBees bees)
            {
                // The bees test expects A, pair 1, to show "c1" once checked and to go back to
                // "gray" on Restart.
                bees.colorSprites = new[] { new Sprite { name = "c1" }, new Sprite { name = "c2" }, new Sprite { name = "c3" } };
                bees.graySprite = new Sprite { name = "gray" };
                // Every item starts on the gray sprite, so only checked correct items show a
                // colour.
                dd.dragsList.ForEach(d => d.GetComponent<Image>().sprite = bees.graySprite);
            }
        });

        static GameObject G(string name) => GameObject.Find(name);
        /// <summary>
        /// The parent's name is how each test says where an item sits.
        /// </summary>
        static string In(string item) => G(item).transform.parent.name;
        static string Label(string item) => G(item).transform.GetChild(0).GetComponent<Text>().text;
        static string Sprite(string item) => G(item).GetComponent<Image>().sprite.name;
        static string Score => G("Score").GetComponent<Text>().text;
        /// <summary>
        /// One frame after the drop, so the activity's handling is done before the next step or
        /// assertion.
        /// </summary>
        static void Drop(string item, string target) { Host.DragAndDrop(G(item), G(target)); Host.Frame(); }
        static void Click(string name) { Host.Click(G(name)); Host.Advance(1); }

        [Fact]
        public void SlotsScoreMatchesSendWrongBackRestoreAndRestart()
        {
            Slots(typeof(DragDrop));
            Assert.Equal("0 / 3", Score);
            // A (pair 1) goes on Slot2 (pair 2), which is wrong, and C goes on its own Slot3.
            Drop("A", "Slot2");
            Drop("C", "Slot3");
            Click("Check");
            // Only C is right, so the score reads 1 of 3 and A is expected back on the starting
            // panel.
            Assert.Equal("1 / 3", Score);
            Assert.Equal("Drags", In("A"));
            Assert.Equal("Slot3", In("C"));
            Assert.Equal((Color)Green, G("Slot3").GetComponent<Image>().color);
            Assert.True(G("A").GetComponent<CanvasGroup>().blocksRaycasts);
            // A correct slot stops blocking raycasts, so the drop of C on the canvas below leaves
            // C where it is.
            Assert.False(G("Slot3").GetComponent<CanvasGroup>().blocksRaycasts);
            Drop("C", "Canvas");
            Assert.Equal("Slot3", In("C"));

            Drop("A", "Slot1");
            Click("Check");
            // A now on Slot1 adds one more: 2 of 3, and Slot1 capitalizes its label.
            Assert.Equal("2 / 3", Score);
            Assert.Equal("The cat", Label("A"));

            // A new scene restores the correct items where they were.
            Load("Slots");
            Assert.Equal("Slot1", In("A"));
            Assert.Equal("Slot3", In("C"));
            Assert.Equal("Drags", In("B"));
            Assert.Equal("The cat", Label("A"));
            // The score of 2 is also held in the SceneData of the reloaded scene.
            Assert.Equal(2, G("SceneData").GetComponent<SceneData>().activityData.score);

            // Restart undoes everything: score 0, items home, the lowercase label and the white
            // slot colour.
            Click("Restart");
            Assert.Equal("0 / 3", Score);
            Assert.Equal(new[] { "Drags", "Drags" }, new[] { In("A"), In("C") });
            Assert.Equal("the cat", Label("A"));
            Assert.Equal(Color.white, G("Slot1").GetComponent<Image>().color);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void ASlotKeepsItsGroupAndSwapsItsOccupant()
        {
            Slots(typeof(DragDrop));
            // Slot3 only takes "verb" items, so A stays home.
            Drop("A", "Slot3");
            Assert.Equal("Drags", In("A"));

            // An item from the starting panel sends the occupant home; one from a slot trades places with it.
            Drop("A", "Slot1");
            Drop("B", "Slot1");
            Assert.Equal(new[] { "Drags", "Slot1" }, new[] { In("A"), In("B") });
            // A takes the empty Slot2; B, from Slot1, is then dropped on Slot2, so A and B trade
            // and A ends up in Slot1.
            Drop("A", "Slot2");
            Drop("B", "Slot2");
            Assert.Equal(new[] { "Slot1", "Slot2" }, new[] { In("A"), In("B") });

            // A drop on the canvas, which is not a panel, sends A home and lets it take raycasts
            // again.
            Drop("A", "Canvas");
            Assert.Equal("Drags", In("A"));
            Assert.True(G("A").GetComponent<CanvasGroup>().blocksRaycasts);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void BeesTakeTheColourOfTheirPairAndGoGrayOnRestart()
        {
            Slots(typeof(DragDropBees));
            Drop("A", "Slot1");
            // C (pair 3) on Slot2 is wrong, so after Check it goes home and keeps the gray sprite.
            Drop("C", "Slot2");
            Click("Check");
            Assert.Equal("1 / 3", Score);
            Assert.Equal(new[] { "c1", "gray" }, new[] { Sprite("A"), Sprite("C") });
            Assert.Equal("Drags", In("C"));

            // The reload keeps A's slot and its coloured sprite.
            Load("Slots");
            Assert.Equal("Slot1", In("A"));
            Assert.Equal("c1", Sprite("A"));

            Click("Restart");
            Assert.Equal("Drags", In("A"));
            Assert.Equal("gray", Sprite("A"));
            Assert.Empty(Host.Errors);
        }

        /// <summary>Jar 1 (two items, capped when done) and jar 2 (one item); apples X, Y and carrot Z.</summary>
        static void Jars() => Scene("Jars", 3, typeof(Category), (canvas, dd) =>
        {
            // The cap starts at (0, 300, 0); the jar test expects it at Jar1's position (100, 0,
            // 0) once Jar1 is checked complete, and back on Restart.
            GameObject cap = UI("Cap", canvas);
            cap.transform.localPosition = new Vector3(0, 300, 0);
            var jar = Panel<CatPanel>(dd, canvas, "Jar1", 1);
            jar.transform.localPosition = new Vector3(100, 0, 0);
            // Jar1 needs two correct items and holds at most two, so X and Y (both pair 1) fill
            // it.
            jar.correctItems = 2;
            jar.maxItems = 2;
            jar.cap = cap;
            jar.colorizeChild = true;
            jar.childColor = Blue;
            Panel<CatPanel>(dd, canvas, "Jar2", 2).correctItems = 1;
            Item(dd, "X", 1, "apple", typeof(DragCat));
            Item(dd, "Y", 1, "pear", typeof(DragCat));
            // The test expects this text to replace Z's label after a correct check, and "carrot"
            // to return on Restart.
            Item(dd, "Z", 2, "carrot", typeof(DragCat)).GetComponent<DragCat>().changed = "Carrot!";
        });

        [Fact]
        public void JarsTakeUpToTheirLimitScoreCapAndUncap()
        {
            Jars();
            Drop("X", "Jar1");
            Drop("Z", "Jar1");
            // Jar1 already holds X and Z, its maximum of two, so Y is refused and stays home.
            Drop("Y", "Jar1");
            Assert.Equal(new[] { "Jar1", "Jar1", "Drags" }, new[] { In("X"), In("Z"), In("Y") });
            Assert.Equal((Color)Blue, G("Z").GetComponent<Image>().color);

            Click("Check");
            // Only X is right: 1 of 3, Z goes home white, and the cap stays put because Jar1 is
            // not complete.
            Assert.Equal("1 / 3", Score);
            Assert.Equal("Drags", In("Z"));
            Assert.Equal(Color.white, G("Z").GetComponent<Image>().color);
            Assert.Equal(new Vector3(0, 300, 0), G("Cap").transform.localPosition);

            Drop("Y", "Jar1");
            Drop("Z", "Jar2");
            Click("Check");
            // All three right: Z's label changes, the cap moves onto Jar1 and the full jar stops
            // blocking raycasts.
            Assert.Equal("3 / 3", Score);
            Assert.Equal("Carrot!", Label("Z"));
            Assert.Equal(new Vector3(100, 0, 0), G("Cap").transform.localPosition);
            Assert.False(G("Jar1").GetComponent<CanvasGroup>().blocksRaycasts);

            Load("Jars");
            Assert.Equal(new[] { "Jar1", "Jar1", "Jar2" }, new[] { In("X"), In("Y"), In("Z") });
            Assert.Equal(new Vector3(100, 0, 0), G("Cap").transform.localPosition);

            Click("Restart");
            Assert.Equal("0 / 3", Score);
            Assert.Equal(new[] { "Drags", "Drags", "Drags" }, new[] { In("X"), In("Y"), In("Z") });
            Assert.Equal("carrot", Label("Z"));
            Assert.Equal(new Vector3(0, 300, 0), G("Cap").transform.localPosition);
            Assert.True(G("Jar1").GetComponent<CanvasGroup>().blocksRaycasts);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void ATileDraggedAlongItsPanelTakesItsNewPlace()
        {
            // Built with Host.Build instead of a registered scene, so the managers are made
            // directly first.
            WordSearchScene.CreateManagers();
            Transform panel = null;
            Host.Build(() =>
            {
                panel = UI("Words", UI("Sentence", null).transform).transform;
                for (int i = 0; i < 3; i++)
                {
                    // Tiles sit 100 apart at x 0, 100 and 200 in child order T0, T1, T2.
                    UI("T" + i, panel, typeof(Image), typeof(CanvasGroup), typeof(Word)).transform.localPosition = new Vector3(i * 100, 0, 0);
                }
            });
            Host.Frame();
            Host.PointerDown(G("T0"));
            // T0 is dragged to x 150, past T1 (100) but short of T2 (200), so the expected order
            // is T1 T0 T2.
            Host.DragTo(new Vector2(150, 0));
            Host.PointerUp(null);
            Host.Frame();
            Assert.Equal("T1 T0 T2", string.Join(" ", Enumerable.Range(0, panel.childCount).Select(i => panel.GetChild(i).name)));
            // Raycasts are on again after the drag ends.
            Assert.True(G("T0").GetComponent<CanvasGroup>().blocksRaycasts);
            Assert.Empty(Host.Errors);
        }
    }
}
