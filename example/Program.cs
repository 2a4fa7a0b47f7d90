// The start: runs the word-search activity on the engine stand-in and takes pointer commands from standard input.
//   press X Y     press on the grid over cell (X, Y)
//   enter X Y     move the pressed pointer over cell (X, Y)
//   release       release the pointer
//   select X0 Y0 X1 Y1   press, move along and release in one go
//   click NAME    click the object of that name (Check, Restart, "Word DOG")
//   reload        load the scene again (a found word comes back from the save)
//   frames N      run N frames
// After each command it prints the score text and the word texts. Saves go to the folder of the first argument.
using System;
using System.IO;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;

string saveFolder = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "wordsearch-save");
Host.Log = null;
Host.Reset(Path.GetFullPath(saveFolder));
WordSearchScene.Register();
WordSearchScene.CreateManagers();
SceneManager.LoadScene(WordSearchScene.Name);
Host.Frame(2);
Print();

string line;
while ((line = Console.ReadLine()) != null)
{
    string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (w.Length == 0) continue;
    switch (w[0])
    {
        case "press":
            Host.PointerDown(GameObject.Find("BlockGrid"));
            Host.PointerEnter(WordSearchScene.Cell(int.Parse(w[1]), int.Parse(w[2])));
            break;
        case "enter":
            Host.PointerEnter(WordSearchScene.Cell(int.Parse(w[1]), int.Parse(w[2])));
            break;
        case "release":
            Host.PointerUp(Host.PointerOver);
            break;
        case "select":
            WordSearchScene.Select(int.Parse(w[1]), int.Parse(w[2]), int.Parse(w[3]), int.Parse(w[4]));
            break;
        case "click":
            GameObject target = GameObject.Find(string.Join(" ", w, 1, w.Length - 1));
            if (target == null)
            {
                Console.WriteLine("no object " + string.Join(" ", w, 1, w.Length - 1));
                continue;
            }
            Host.Click(target);
            break;
        case "reload":
            SceneManager.LoadScene(WordSearchScene.Name);
            break;
        case "frames":
            Host.Frame(int.Parse(w[1]));
            break;
        case "quit":
            return;
        default:
            Console.WriteLine("commands: press X Y, enter X Y, release, select X0 Y0 X1 Y1, click NAME, reload, frames N, quit");
            continue;
    }
    Host.Advance(1);
    Print();
}

static void Print()
{
    Console.WriteLine("score " + WordSearchScene.Score + " | " + WordSearchScene.WordTexts());
}
