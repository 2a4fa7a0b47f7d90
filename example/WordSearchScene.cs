// Unity's part for the word-search lesson activity: the persistent managers and the objects that its scene holds,
// wired as the scene would wire them.
using System.Collections.Generic;
using lib;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static class WordSearchScene
    {
        public const string Name = "WordSearch";

        /// <summary>The grid, x-major as LetterGrid reads it: row x holds the cells (x, 0) to (x, 3).</summary>
        public static readonly string[] Rows = { "CATS", "ODOG", "WEBX", "RUNY" };
        public static readonly string[] Words = { "CAT", "DOG", "RUN" };

        /// <summary>The managers that live across scenes: the event bus, the settings and the save manager.</summary>
        public static GameObject CreateManagers()
        {
            GameObject managers = null;
            Host.Build(() =>
            {
                managers = new GameObject("Managers", typeof(EventManager), typeof(MainSettings), typeof(SaveLoadManager));
                Object.DontDestroyOnLoad(managers);
            });
            managers.GetComponent<SaveLoadManager>().lessonID = "L1";
            return managers;
        }

        /// <summary>Registers the scene with the host, so that SceneManager.LoadScene(Name) builds it.</summary>
        public static void Register()
        {
            Host.Scenes[Name] = Build;
        }

        static GameObject UI(string name, Transform parent, params System.Type[] components)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            foreach (System.Type t in components) go.AddComponent(t);
            return go;
        }

        static void Build()
        {
            var sceneData = new GameObject("SceneData").AddComponent<SceneData>();
            sceneData.lessonID = "L1";
            sceneData.sceneID = "WordSearch";
            sceneData.activityData.totalScore = Words.Length;

            Transform canvas = UI("Canvas", null, typeof(Canvas)).transform;
            var normal = new Sprite { name = "normal" };
            var selected = new Sprite { name = "selected" };
            var grey = new Sprite { name = "greyGem" };
            var colour = new Sprite { name = "colorGem" };

            GameObject grid = UI("Grid", canvas, typeof(LetterGrid));
            grid.GetComponent<LetterGrid>().gridSize = new Vector2(Rows.Length, Rows[0].Length);
            var letters = new List<GameObject>();
            for (int x = 0; x < Rows.Length; x++)
            {
                for (int y = 0; y < Rows[x].Length; y++)
                {
                    GameObject cell = UI("Cell " + x + " " + y, grid.transform, typeof(Image), typeof(LetterPress));
                    cell.transform.localPosition = new Vector3(y * 100, -x * 100, 0);
                    cell.GetComponent<Image>().sprite = normal;
                    cell.GetComponent<LetterPress>().normal = normal;
                    cell.GetComponent<LetterPress>().selected = selected;
                    GameObject gem = UI("Gem", cell.transform, typeof(Image), typeof(Gem));
                    gem.GetComponent<Image>().sprite = grey;
                    gem.GetComponent<Gem>().greyGem = grey;
                    gem.GetComponent<Gem>().colorGem = colour;
                    UI("Letter", gem.transform, typeof(Text)).GetComponent<Text>().text = Rows[x][y].ToString();
                    letters.Add(cell);
                }
            }

            // The overlay over the grid takes the press and the release; while it is pressed the cells under
            // the pointer get the enter events.
            UI("BlockGrid", canvas, typeof(CanvasGroup), typeof(BlockGrid));

            Transform wordList = UI("Words", canvas).transform;
            var words = new List<GameObject>();
            foreach (string word in Words)
            {
                GameObject wordText = UI("Word " + word, wordList, typeof(Image), typeof(WordText));
                wordText.GetComponent<WordText>().correct = word;
                UI("Label", wordText.transform, typeof(Text)).GetComponent<Text>().text = word;
                UI("Answer", wordText.transform, typeof(Text));
                words.Add(wordText);
            }

            GameObject panel = UI("ControlPanel", canvas);
            var control = panel.AddComponent<ControlPanel>();
            control.checkButton = UI("Check", panel.transform, typeof(Image), typeof(Button)).GetComponent<Button>();
            control.restartButton = UI("Restart", panel.transform, typeof(Image), typeof(Button)).GetComponent<Button>();
            control.scoreText = UI("Score", panel.transform, typeof(Text)).GetComponent<Text>();

            var wordSearch = new GameObject("WordSearch").AddComponent<WordSearch>();
            wordSearch.LetterList = letters;
            wordSearch.ActivityObjects = words;
        }

        /// <summary>The cell at grid position (x, y).</summary>
        public static GameObject Cell(int x, int y) => GameObject.Find("Cell " + x + " " + y);

        public static string Score => GameObject.Find("Score").GetComponent<Text>().text;

        /// <summary>Each word with what the player has found for it, as "CAT=CAT".</summary>
        public static string WordTexts()
        {
            var parts = new List<string>();
            foreach (string word in Words)
            {
                parts.Add(word + "=" + GameObject.Find("Word " + word).transform.GetChild(1).GetComponent<Text>().text);
            }
            return string.Join(" ", parts);
        }

        /// <summary>Press on the grid at a cell, move over the cells of the run and release: a drag along the grid.</summary>
        public static void Select(int x0, int y0, int x1, int y1)
        {
            Host.PointerDown(GameObject.Find("BlockGrid"));
            int steps = System.Math.Max(System.Math.Abs(x1 - x0), System.Math.Abs(y1 - y0));
            for (int i = 0; i <= steps; i++)
            {
                int x = x0 + (steps == 0 ? 0 : (x1 - x0) * i / steps);
                int y = y0 + (steps == 0 ? 0 : (y1 - y0) * i / steps);
                Host.PointerEnter(Cell(x, y));
            }
            Host.PointerUp(Cell(x1, y1));
        }
    }
}
