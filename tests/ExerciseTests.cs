/*
 * Drives three 3D drag exercises with the mouse: picture cards onto word slots, word pins into
 * sentence slots, and word tiles onto category boards. The constructor calls Stage. Each test
 * builds its objects inside Host.Build with Exercise, Piece and Marks, advances time, drags pieces
 * to world positions, clicks Evaluate and Reset, and checks which mark child is shown, the saved
 * score and total, and the award objects. Exercise must run inside the build before any assertion,
 * since it sets the zoom and buttons that Click and AssertSaved read.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Adventure;

namespace Game.Tests
{
    /// <summary>The picture-card, sentence-pin and category-tile exercises, each dragged with the mouse.</summary>
    public class ExerciseTests : EngineTest
    {
        /// <summary>
        /// Set by Exercise; AssertSaved reads the award from zoom, and Click is given eval and
        /// reset.
        /// </summary>
        ExZoomIn zoom;
        Button eval, reset;

        public ExerciseTests()
        {
            Stage();
        }

        /// <summary>The exercise with its evaluate and reset buttons and the drag plane behind the table.</summary>
        Transform Exercise()
        {
            zoom = Adventure.Exercise("Exercise", null);
            eval = Button("Evaluate", zoom.transform);
            reset = Button("Reset", zoom.transform);
            // Reset starts off; the tests use it only after an evaluation.
            reset.interactable = false;
            // A large box on the "MouseMove" layer, 5 units behind the table and 40 by 40 wide,
            // covering every position the pieces are dragged over.
            Box("DragPlane", zoom.transform, new Vector3(0, 0, 5), new Vector3(40, 40, 1), "MouseMove");
            return zoom.transform;
        }

        /// <summary>A draggable piece at (x, -2, z) with its sway info, and the given path of marks.</summary>
        static GameObject Piece(string name, Transform parent, float x, float z, params System.Type[] types)
        {
            // Pieces start at y -2; the pin test checks a wrong pin is back at that height after
            // Reset.
            GameObject p = Box(name, parent, new Vector3(x, -2, z), Vector3.one * 0.5f, "Default", types);
            var sway = p.AddComponent<DragRotatorReverse>();
            sway.m_info = p.AddComponent<DragRotatorInfo>();
            // Pitch and roll share one axis info object, so the limits set below hold for both
            // axes: ±20 degrees, force 10, rest 1.
            sway.m_info.m_PitchInfo = sway.m_info.m_RollInfo = p.AddComponent<DragRotatorAxisInfo>();
            sway.m_info.m_PitchInfo.m_ForceMultiplier = 10;
            sway.m_info.m_PitchInfo.m_MinDegrees = -20;
            sway.m_info.m_PitchInfo.m_MaxDegrees = 20;
            sway.m_info.m_PitchInfo.m_RestSeconds = 1;
            return p;
        }

        /// <summary>Marks under a parent: the first child is given, then 1 right and 2 wrong.</summary>
        static Transform Marks(Transform parent, GameObject first)
        {
            // The given object becomes child 0, and Right and Wrong follow as children 1 and 2,
            // the indices the tests pass to Shown.
            first.transform.SetParent(parent, false);
            Off("Right", parent);
            Off("Wrong", parent);
            return parent;
        }

        /// <summary>Presses the piece, moves the mouse to the target's screen point while the piece follows, releases.</summary>
        static void Drag(GameObject piece, Vector3 target)
        {
            Host.MouseDrag(piece.transform.position, target, 30);
            // Time is advanced after the release so positions and flags are settled when the test
            // reads them.
            Host.Advance(3);
        }

        /// <summary>
        /// Walks child indices from t and reads activeSelf of the last one, e.g. Shown(tile, 0, 0,
        /// 2) is Body, then Face, then its third child, Right.
        /// </summary>
        static bool Shown(Transform t, params int[] path) => path.Aggregate(t, (c, i) => c.GetChild(i)).gameObject.activeSelf;

        void Click(Button b)
        {
            Host.Click(b.gameObject);
            Host.Advance(2.1f);
        }

        /// <summary>
        /// Score and total are read from the first entry of the first level in the saved data.
        /// </summary>
        void AssertSaved(int score, int total, bool award)
        {
            Assert.Equal(score, SaveMyData.MyVars.MyScoreAnaLvl[0][0]);
            Assert.Equal(total, SaveMyData.MyVars.MyTotalAnaLvl[0][0]);
            Assert.Equal(award, zoom.Award.activeSelf);
        }

        [Fact]
        public void PictureCardsOnTheirWordsScoreAndResetSendsOnlyTheWrongOnesBack()
        {
            string[] words = { "cat", "dog", "sun" };
            GameController game = null;
            GameObject[] cards = new GameObject[3], slots = new GameObject[3];
            Animator puzzle = null;
            Host.Build(() =>
            {
                puzzle = Add<Animator>("Puzzle");
                game = Add<GameController>("Cards", Exercise());
                game.words = words;
                // Each texture is named after its word, so a card's picture can be matched to its
                // slot's label.
                game.images = words.Select(w => new Texture2D(1, 1) { name = w }).ToArray();
                game.evalButton = eval;
                game.resetButton = reset;
                game.slots = Go("Slots", game.transform).transform;
                game.cards = Go("Deck", game.transform).transform;
                for (int i = 0; i < 3; i++)
                {
                    // A slot's children are Frame (0) and Label (1) with the Word text under it,
                    // the path SlotOf reads.
                    slots[i] = Box("Slot" + i, game.slots, new Vector3(i, 0.4f, 8), Vector3.one * 0.8f, "CardSlot", typeof(Slot));
                    Go("Frame", slots[i].transform);
                    Text("Word", Go("Label", slots[i].transform).transform);
                    cards[i] = Piece("Card" + i, game.cards, i, 4, typeof(CardController));
                    // The picture is child 0 of the card, so Right and Wrong are 1 and 2.
                    Marks(cards[i].transform, Go("Picture", null, typeof(MeshRenderer)));
                }
            });
            Host.Advance(2);
            Assert.Equal(3, zoom.ExTotal);
            // Finds a slot by the word on its label, so the test does not depend on which slot got
            // which word.
            Vector3 SlotOf(int card) => slots.Single(s => s.transform.GetChild(1).GetChild(0).GetComponent<Text>().text == words[card]).transform.position;
            // Card 1's picture carries the texture named "dog", the second word.
            Assert.Equal("dog", cards[1].transform.GetChild(0).GetComponent<Renderer>().material.mainTexture.name);

            Drag(cards[0], SlotOf(0));
            // Card 1 goes to "sun" and card 2 then to "dog": two wrong, one right.
            Drag(cards[1], SlotOf(2));
            // Evaluate stays off until all three cards are placed.
            Assert.False(eval.interactable);
            Drag(cards[2], SlotOf(1));
            // A placed card takes its slot's x, within three decimals.
            Assert.Equal(SlotOf(0).x, cards[0].transform.position.x, 3);
            Assert.True(eval.interactable);
            Click(eval);
            Assert.True(Shown(cards[0].transform, 1));
            Assert.True(Shown(cards[1].transform, 2) && Shown(cards[2].transform, 2));
            // One of three right is saved and the award is shown.
            AssertSaved(1, 3, true);
            // The puzzle is played into Solved so Reset can be checked to bring it back.
            puzzle.Play("Solved");

            Click(reset);
            Host.Advance(3);
            // Try again sets the finished puzzle back to Idle and holds it there.
            Assert.Equal("Idle", puzzle.CurrentState);
            Assert.False(puzzle.enabled);
            // Reset sends only the wrong card home and hides its Wrong mark; card 0 keeps its
            // slot.
            Assert.True(cards[1].GetComponent<CardController>().IsInStartPosition());
            Assert.False(Shown(cards[1].transform, 2));
            Assert.Equal(SlotOf(0).x, cards[0].transform.position.x, 3);
            // Now card 1 goes on "dog" and card 2 on "sun", so all three are right.
            Drag(cards[1], SlotOf(1));
            Drag(cards[2], SlotOf(2));
            Click(eval);
            AssertSaved(3, 3, true);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void PinsCompleteTheSentencesCapitalisedAtTheStartAndResetSendsTheWrongOneBack()
        {
            GameControllerDND game = null;
            GameObject[] pins = new GameObject[2], slots = new GameObject[2];
            Host.Build(() =>
            {
                game = Add<GameControllerDND>("Board", Exercise());
                game.sentences = new[] { "___ is red.", "I ___ it." };
                game.missingWord = new[] { "it", "like" };
                game.evalButton = eval;
                game.resetButton = reset;
                game.board = Go("Lines", game.transform).transform;
                Transform lines = Go("Sentences", game.board).transform;
                game.slots = Go("Slots", game.transform).transform;
                game.boardPins = Go("Pins", game.transform).transform;
                for (int i = 0; i < 2; i++)
                {
                    Text("Sentence" + i, lines);
                    slots[i] = Box("Slot" + i, game.slots, new Vector3(2 * i, 2, 6), Vector3.one, "BoardSlot", typeof(Slot));
                    pins[i] = Piece("Pin" + i, game.boardPins, 2 * i, 3, typeof(BoardPinController));
                    pins[i].GetComponent<BoardPinController>().gm = game;
                    // Each pin's Head holds the Word text (0), then Right (1) and Wrong (2), so
                    // Shown(pin, 0, 2) reads the Wrong mark.
                    Marks(Go("Head", pins[i].transform).transform, Text("Word", null).gameObject);
                }
                // Slot 0 starts a sentence, so a word placed there is expected in capitals.
                slots[0].GetComponent<Slot>().isInStartOfSentence = true;
            });
            Host.Advance(2);
            // The second sentence's text sits at child 1 under the board's first child.
            Assert.Equal("I ___ it.", game.board.GetChild(0).GetChild(1).GetComponent<Text>().text);
            // Pins are found by their word, not by index.
            GameObject itPin = pins.Single(p => p.transform.GetChild(0).GetChild(0).GetComponent<Text>().text == "it");
            GameObject likePin = pins.Single(p => p != itPin);

            // Both pins go in the wrong sentences; the one at a sentence start is capitalised.
            Drag(likePin, slots[0].transform.position);
            Drag(itPin, slots[1].transform.position);
            Assert.Equal("Like", likePin.transform.GetChild(0).GetChild(0).GetComponent<Text>().text);
            Assert.True(eval.interactable);
            Click(eval);
            Assert.True(Shown(likePin.transform, 0, 2) && Shown(itPin.transform, 0, 2));
            // Both wrong: 0 of 2 saved, no award, and the bad award is shown instead.
            AssertSaved(0, 2, false);
            Assert.True(zoom.BadAward.activeSelf);

            Click(reset);
            Host.Advance(3);
            // After Reset the wrong pin has no last-used slot, is back at its start height and
            // lowercase, and its Wrong mark is hidden.
            Assert.Null(likePin.GetComponent<BoardPinController>().GetLastUsed());
            Assert.Equal(-2, likePin.transform.position.y, 3);
            Assert.True(likePin.GetComponent<BoardPinController>().IsInStartPosition());
            Assert.Equal("like", likePin.transform.GetChild(0).GetChild(0).GetComponent<Text>().text);
            Assert.False(Shown(likePin.transform, 0, 2));
            Drag(itPin, slots[0].transform.position);
            Drag(likePin, slots[1].transform.position);
            // "it" on the sentence-start slot reads "It", and both pins are now right.
            Assert.Equal("It", itPin.transform.GetChild(0).GetChild(0).GetComponent<Text>().text);
            Click(eval);
            AssertSaved(2, 2, true);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void TilesOnTheirCategoryBoardsScoreAndResetSendsTheWrongOnesBack()
        {
            string[] words = { "run", "big", "jump", "small" };
            GameControllerTiles game = null;
            GameObject[] boards = new GameObject[2];
            Host.Build(() =>
            {
                game = Add<GameControllerTiles>("Tiles", Exercise());
                game.words = words;
                // Categories by word: run 0, big 1, jump 0, small 1, so board b accepts the words
                // whose category is b.
                game.categories = new[] { 0, 1, 0, 1 };
                game.evalBtn = eval.gameObject;
                game.resetBtn = reset.gameObject;
                game.exZoom = zoom;
                game.tiles = Go("Tray", game.transform).transform;
                for (int b = 0; b < 2; b++)
                {
                    boards[b] = Box("Board" + b, game.transform, new Vector3(3 * b, 3, 4), new Vector3(2, 2, 1), "BoardSlot", typeof(BoardController));
                    boards[b].GetComponent<BoardController>().categoryId = b;
                    // The first board's Canvas comes before its slots; the second board has none.
                    if (b == 0) Go("Canvas", boards[b].transform);
                    // Placed tiles are expected at the board's position plus these offsets, e.g.
                    // jump at (3.5, 3, 3.5) in SlotB of board 1.
                    Go("SlotA", boards[b].transform, typeof(Slot)).transform.localPosition = new Vector3(-0.5f, 0, -0.5f);
                    Go("SlotB", boards[b].transform, typeof(Slot)).transform.localPosition = new Vector3(0.5f, 0, -0.5f);
                }
                for (int i = 0; i < 4; i++)
                {
                    GameObject tile = Box("Tile" + i, game.tiles, new Vector3(i, -2, 3), Vector3.one * 0.5f, "Default", typeof(TileController));
                    // Body then Face holds Word (0), Checked (1), Right (2) and Wrong (3).
                    Transform badges = Go("Face", Go("Body", tile.transform).transform).transform;
                    Text("Word", badges);
                    Off("Checked", badges);
                    Off("Right", badges);
                    Off("Wrong", badges);
                }
            });
            Host.Advance(2);
            // Finds a tile by the text on its Body, Face and Word path.
            GameObject Tile(string word) => game.tiles.Cast<Transform>().Single(t => t.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text == word).gameObject;

            Drag(Tile("run"), boards[0].transform.position);
            Drag(Tile("big"), boards[1].transform.position);
            // run and big go to their own boards, jump to the wrong one; Evaluate stays off until
            // the fourth tile is placed.
            Drag(Tile("jump"), boards[1].transform.position);
            Assert.False(eval.interactable);
            Drag(Tile("small"), boards[0].transform.position);
            // big already holds board 1's SlotA, so jump takes SlotB.
            Assert.Equal(new Vector3(3.5f, 3, 3.5f), Tile("jump").transform.position);
            Assert.True(eval.interactable);
            Click(eval);
            // run shows Right and small shows Wrong.
            Assert.True(Shown(Tile("run").transform, 0, 0, 2) && Shown(Tile("small").transform, 0, 0, 3));
            // Two of four right is saved, and the award is still expected.
            AssertSaved(2, 4, true);
            // A crossed tile stays in its slot until Try again.
            Drag(Tile("small"), new Vector3(3, -2, 3));
            Assert.Equal(new Vector3(0.5f, 3, 3.5f), Tile("small").transform.position);

            Click(reset);
            Host.Advance(3);
            Assert.True(Tile("small").GetComponent<TileController>().IsInStartPosition());
            Assert.False(Shown(Tile("small").transform, 0, 0, 3));
            // run, right, stays in board 0's SlotA through Reset.
            Assert.Equal(new Vector3(-0.5f, 3, 3.5f), Tile("run").transform.position);
            Drag(Tile("jump"), boards[1].transform.position);
            // jump and small go to the wrong boards again, so the saved score stays at 2 of 4.
            Drag(Tile("small"), boards[0].transform.position);
            Click(eval);
            AssertSaved(2, 4, true);
            Click(reset);
            Host.Advance(3);
            // Now both go to their own boards, for 4 of 4.
            Drag(Tile("jump"), boards[0].transform.position);
            Drag(Tile("small"), boards[1].transform.position);
            Click(eval);
            AssertSaved(4, 4, true);
            // After the last check, with no Try again left, Check stays off and scores nothing more.
            Click(eval);
            AssertSaved(4, 4, true);
            Assert.Empty(Host.Errors);
        }
    }
}
