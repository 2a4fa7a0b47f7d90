/*
 * Runs the word search scene built by WordSearchScene, registering it, creating its managers and
 * loading it fresh for each test. Tests select runs of cells by start and end coordinates, read
 * every word with the letters found for it through WordTexts, and click Check and Restart, then
 * check the score, the save and the cell colouring.
 */
using Example;
using lib;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class WordSearchTests : EngineTest
    {
        public WordSearchTests()
        {
            WordSearchScene.Register();
            WordSearchScene.CreateManagers();
            SceneManager.LoadScene(WordSearchScene.Name);
            Host.Frame(2);
        }

        /// <summary>
        /// A second of game time after each click lets the scene react before assertions.
        /// </summary>
        static void Click(string name) { Host.Click(GameObject.Find(name)); Host.Advance(1); }

        [Fact]
        public void FoundWordScoresIsSavedAndRestartClears()
        {
            Assert.Equal("0 / 3", WordSearchScene.Score);
            // The run from cell (0,0) to (0,2) spells CAT and fills that word's found text; the
            // score changes only on Check.
            WordSearchScene.Select(0, 0, 0, 2);
            Host.Advance(1);
            Assert.Equal("CAT=CAT DOG= RUN=", WordSearchScene.WordTexts());
            Click("Check");
            Assert.Equal("1 / 3", WordSearchScene.Score);

            // A new scene restores the found word from the save.
            SceneManager.LoadScene(WordSearchScene.Name);
            Host.Frame(2);
            Assert.Equal("CAT=CAT DOG= RUN=", WordSearchScene.WordTexts());
            Assert.False(GameObject.Find("Word CAT").GetComponent<WordText>().enabled);
            Assert.True(PlayerPrefs.HasKey("L1WordSearch"));

            Click("Restart");
            Assert.Equal("0 / 3", WordSearchScene.Score);
            Assert.Equal("CAT= DOG= RUN=", WordSearchScene.WordTexts());
        }

        [Fact]
        public void WrongRunIsClearedOnCheckAndAChosenWordTakesTheRun()
        {
            // With DOG chosen first, the run goes to it even when read backwards as GOD; Check
            // rejects it, clears the text and uncolours its cells.
            Click("Word DOG");
            WordSearchScene.Select(1, 3, 1, 1);
            Host.Advance(1);
            Assert.Equal("CAT= DOG=GOD RUN=", WordSearchScene.WordTexts());
            Click("Check");
            Assert.Equal("0 / 3", WordSearchScene.Score);
            Assert.Equal("CAT= DOG= RUN=", WordSearchScene.WordTexts());
            Assert.False(WordSearchScene.Cell(1, 2).GetComponent<LetterPress>().colored);

            Click("Word DOG");
            // The same cells selected forwards spell DOG.
            WordSearchScene.Select(1, 1, 1, 3);
            Host.Advance(1);
            Assert.Equal("CAT= DOG=DOG RUN=", WordSearchScene.WordTexts());
        }

        [Fact]
        public void ACancelledOneCellSelectionLeavesNoColour()
        {
            // A selection starting and ending on one cell makes no word and leaves the cell's
            // normal and grey gem sprites.
            WordSearchScene.Select(2, 1, 2, 1);
            Host.Advance(1);
            Assert.Equal("CAT= DOG= RUN=", WordSearchScene.WordTexts());
            GameObject cell = WordSearchScene.Cell(2, 1);
            Assert.False(cell.GetComponent<LetterPress>().colored);
            Assert.Equal("normal", cell.GetComponent<UnityEngine.UI.Image>().sprite.name);
            Assert.Equal("greyGem", cell.GetComponentInChildren<Gem>().GetComponent<UnityEngine.UI.Image>().sprite.name);
        }
    }
}
