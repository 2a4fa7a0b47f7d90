/*
 * Checks the irregular-verbs table. The constructor creates managers, registers Build as the
 * "IrregularVerbs" scene and loads it through the asset bundle loader, so each test starts with
 * the rows in place. Build wires a row prefab whose three cells hold a highlight image, a
 * clickable text and a sound button named after its column. Lit and Clip read which cells are
 * highlighted and which clip the manager's AudioSource holds, and PlayedInTurn samples them frame
 * by frame to record a row's playback order.
 */
using System.Collections.Generic;
using System.Linq;
using lib;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class IrregularVerbsTests : EngineTest
    {
        /// <summary>
        /// Column names also prefix each cell's name and name its sound button, which is how Lit
        /// and the tests find them.
        /// </summary>
        static readonly string[] Columns = { "Infinitive", "Past", "PastParticiple" };
        /// <summary>
        /// Lit counts a cell as lit only while its highlight image has exactly this colour.
        /// </summary>
        static readonly Color Highlight = Color.yellow;
        Transform table;

        public IrregularVerbsTests()
        {
            AssetBundleLoader loader = AssetBundleTests.CreateManagers();
            Host.Scenes["IrregularVerbs"] = Build;
            loader.loadScene("IrregularVerbs", "Assets/assets");
            Host.Advance(3);
        }

        /// <summary>The scene: the table, the three show-all toggles and the manager with a row prefab whose cells
        /// hold a highlight, the word and a sound button named after the column; the row ends in a play button.</summary>
        void Build()
        {
            Transform canvas = UI("Canvas", null, typeof(Canvas)).transform;
            table = UI("Table", canvas).transform;
            var manager = new GameObject("IrregularVerbsManager", typeof(AudioSource), typeof(IrregularVerbsManager)).GetComponent<IrregularVerbsManager>();
            manager.container = table;
            manager.highlightColor = Highlight;
            GameObject[] showAll = Columns.Select(c => UI("ShowAll" + c, canvas, typeof(ToggleVisibleAll))).ToArray();
            // Each show-all toggle starts with an empty list of texts.
            foreach (GameObject s in showAll) s.GetComponent<ToggleVisibleAll>().texts = new List<Text>();
            manager.showAllInfinitive = showAll[0];
            manager.showAllPast = showAll[1];
            manager.showAllPastParticiple = showAll[2];

            GameObject row = Host.Prefab("Verb", typeof(RectTransform), typeof(Verb));
            var verb = row.GetComponent<Verb>();
            verb.greekText = UI("Greek", row.transform, typeof(Text)).GetComponent<Text>();
            var texts = new List<Text>();
            foreach (string column in Columns)
            {
                // The cell is named "<column>Cell" and carries the Type component that holds its
                // highlight and text.
                GameObject cell = UI(column + "Cell", row.transform, typeof(Type));
                cell.GetComponent<Type>().highlight = UI("Highlight", cell.transform, typeof(Image));
                Text text = UI("Text", cell.transform, typeof(Text), typeof(ToggleVisible)).GetComponent<Text>();
                text.GetComponent<ToggleVisible>().text = text;
                cell.GetComponent<Type>().text = text;
                // The sound button is named just the column, so "PastCell/Past" finds it.
                UI(column, cell.transform, typeof(PlaySoundClick));
                texts.Add(text);
            }
            (verb.infinitive, verb.past, verb.pastParticiple) = (texts[0], texts[1], texts[2]);
            UI("Play", row.transform, typeof(PlayRow));
            manager.prefabVerb = row;
        }

        Transform Row(int i) => table.GetChild(i);
        /// <summary>
        /// Lit columns in column order, joined by spaces, or "" when none is lit.
        /// </summary>
        static string Lit(Transform row) => string.Join(" ", Columns.Where(c => row.Find(c + "Cell/Highlight").GetComponent<Image>().color == Highlight));
        static string Clip() => GameObject.Find("IrregularVerbsManager").GetComponent<AudioSource>().clip?.name;

        /// <summary>Runs frames for a second and notes each highlighted cell with the clip it plays.</summary>
        static string PlayedInTurn(Transform row)
        {
            var seen = new List<string>();
            for (int i = 0; i < 50; i++)
            {
                string now = Lit(row) + ":" + Clip();
                // Records only while some cell is lit and only when the lit-cells and clip pair
                // changes, so a step held over many frames gives one entry.
                if (Lit(row) != "" && (seen.Count == 0 || seen[^1] != now)) seen.Add(now);
                Host.Frame();
            }
            return string.Join(" ", seen);
        }

        [Fact]
        public void RowsComeFromTheXmlARowPlaysInTurnAndAColumnHidesAndShows()
        {
            // The loaded data is expected to give three rows.
            Assert.Equal(3, table.childCount);
            Verb read = Row(1).GetComponent<Verb>();
            Assert.Equal("διαβάζω read read read", string.Join(" ", read.greekText.text, read.infinitive.text, read.past.text, read.pastParticiple.text));
            Assert.Equal("eaten", Row(2).GetComponent<Verb>().pastParticiple.text);

            Host.Click(Row(1).Find("Play").gameObject);
            // The row plays its three cells in column order, each with its own clip, and nothing
            // is lit afterwards.
            Assert.Equal("Infinitive:READ_I Past:READ PastParticiple:READ", PlayedInTurn(Row(1)));
            Assert.Equal("", Lit(Row(1)));

            GameObject showAllPast = GameObject.Find("ShowAllPast");
            Host.Click(showAllPast);
            // Show-all for Past hides every row's past text but leaves the other columns; a second
            // click shows them again.
            Assert.All(Enumerable.Range(0, 3), i => Assert.False(Row(i).GetComponent<Verb>().past.enabled));
            Assert.True(Row(0).GetComponent<Verb>().infinitive.enabled);
            Host.Click(showAllPast);
            Assert.All(Enumerable.Range(0, 3), i => Assert.True(Row(i).GetComponent<Verb>().past.enabled));

            // Clicking one text hides only that text.
            Host.Click(Row(0).Find("InfinitiveCell/Text").gameObject);
            Assert.False(Row(0).GetComponent<Verb>().infinitive.enabled);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void ACellClickPlaysItsClipAndCutsARowThatIsPlaying()
        {
            Host.Click(Row(0).Find("Play").gameObject);
            Host.Frame(2);
            Assert.Equal("Infinitive", Lit(Row(0)));

            // A cell's sound button in another row stops row 0 at once and plays only its own
            // clip.
            Host.Click(Row(2).Find("PastCell/Past").gameObject);
            Assert.Equal("", Lit(Row(0)));
            Assert.Equal("Past:ATE", PlayedInTurn(Row(2)));
            Assert.Equal("", Lit(Row(0)));
            Assert.Equal("ATE", Clip());
            Assert.Empty(Host.Errors);
        }
    }
}
