using System.Collections.Generic;
using UnityEngine;
using lib;

/// <summary>
/// The quiz game's main manager: holds the canvases, cameras and players of its screens, the
/// questions and the answers given, and the save that says which screen to go back to.
/// </summary>
public class MainManager : MonoBehaviour
{
    public GameObject CanvasStart;
    public GameObject CanvasGamePlay;
    public GameObject CanvasResults;
    public GameObject StartSceneCamera;
    public GameObject GamePlaySceneCamera;
    public GameObject[] SelectionPlayers;
    public GameObject[] GamePlayPlayers;

    /// <summary>
    /// One sentence a question, words split on spaces; a word with '_' is a blank.
    /// </summary>
    public string[] questionsArray;
    /// <summary>
    /// "answer#wrong#wrong" a question; the answers of several blanks are joined with " ... ".
    /// </summary>
    public string[] answersArray;

    public SceneData SD;
    public ActivityData activityData;
    public GameSave Save = new GameSave();

    public int totalQuestions;
    public string[][] wordArray;
    public string[] givenAnswersArray;
    public List<string>[] splitAnswersArray;
    public List<int> notAnsweredQuestionsList;
    public List<int> wrongAnswersGiven = new List<int>();

    void Start()
    {
        SD = FindObjectOfType<SceneData>();
        activityData = SD.activityData;
        SaveLoadManager.Instance.Load<GameSave>(SD.lessonID + SD.sceneID, Save);

        Initialize();
        RandomizeAnswersArray();
        checkGameState();
    }

    /// <summary>
    /// Splits the questions into words and clears the given answers; without saved questions to
    /// play, every question is played.
    /// </summary>
    public void Initialize()
    {
        totalQuestions = questionsArray.Length;
        activityData.totalScore = totalQuestions;
        wordArray = new string[totalQuestions][];
        givenAnswersArray = new string[totalQuestions];
        for (int i = 0; i < totalQuestions; i++)
        {
            wordArray[i] = questionsArray[i].Split(' ');
            givenAnswersArray[i] = "";
        }

        if (Save.notAnsweredQuestionsList == null || Save.notAnsweredQuestionsList.Count == 0)
        {
            Save.notAnsweredQuestionsList = new List<int>();
            for (int i = 0; i < totalQuestions; i++)
            {
                Save.notAnsweredQuestionsList.Add(i);
            }
        }
        notAnsweredQuestionsList = Save.notAnsweredQuestionsList;
        wrongAnswersGiven = new List<int>();
    }

    /// <summary>
    /// A game in play goes straight back to the gameplay screen with its player; otherwise the
    /// start screen shows the chosen player.
    /// </summary>
    public void checkGameState()
    {
        CanvasStart.SetActive(!Save.gamePlayState);
        CanvasGamePlay.SetActive(Save.gamePlayState);
        CanvasResults.SetActive(false);
        StartSceneCamera.SetActive(!Save.gamePlayState);
        GamePlaySceneCamera.SetActive(Save.gamePlayState);

        for (int i = 0; i < SelectionPlayers.Length; i++)
        {
            SelectionPlayers[i].SetActive(!Save.gamePlayState && i == Save.playerSelected);
        }

        for (int i = 0; i < GamePlayPlayers.Length; i++)
        {
            GamePlayPlayers[i].SetActive(Save.gamePlayState && i == Save.playerSelected);
        }

        if (Save.gamePlayState)
        {
            GetComponentInChildren<GamePlayManager>().FadeInPanels();
        }
    }

    /// <summary>
    /// Splits each question's answers on '#' and shuffles them, so the right one is not always first.
    /// </summary>
    public void RandomizeAnswersArray()
    {
        splitAnswersArray = new List<string>[totalQuestions];
        for (int i = 0; i < totalQuestions; i++)
        {
            splitAnswersArray[i] = new List<string>(answersArray[i].Split('#'));
            for (int o = splitAnswersArray[i].Count - 1; o > 0; o--)
            {
                int k = Random.Range(0, o + 1);
                string answer = splitAnswersArray[i][o];
                splitAnswersArray[i][o] = splitAnswersArray[i][k];
                splitAnswersArray[i][k] = answer;
            }
        }
    }

    void OnDestroy()
    {
        Save.notAnsweredQuestionsList = notAnsweredQuestionsList;
        if (SD.enableSave)
        {
            SaveLoadManager.Instance.Save<GameSave>(SD.lessonID + SD.sceneID, Save);
        }
    }
}
