using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// The rounds of the quiz game: each round fades in the next question, the chosen answer plays the
/// win or lose shot, Check grades it, and continue fades the panel out for the next round. After
/// the last shot of a game, or the last question, the results panel is built.
/// </summary>
public class GamePlayManager : MonoBehaviour
{
    /// <summary>
    /// The shots of a game, one a round, numbered 0 to Shots - 1.
    /// </summary>
    const int Shots = 5;

    public CanvasGroup questionPanel;
    public Text questionText;
    /// <summary>
    /// One button an answer, its Text a child.
    /// </summary>
    public Button[] answerButtons;
    public Button continueButton;
    public ResultsManager resultsManager;

    public int CurrentPlayingAnimationNumber;

    protected MainManager mainManager;

    int currentQuestion;
    string givenAnswer;

    void Awake()
    {
        mainManager = GetComponentInParent<MainManager>();
    }

    void Start()
    {
        for (int i = 0; i < answerButtons.Length; i++)
        {
            int k = i;
            answerButtons[i].onClick.AddListener(() => AnswerClick(k));
        }

        continueButton.onClick.AddListener(ContinueClick);
    }

    /// <summary>
    /// Shows the first question still to play with its answers; with none left, the results.
    /// </summary>
    public void FadeInPanels()
    {
        if (mainManager.notAnsweredQuestionsList.Count == 0)
        {
            EndGame();
            return;
        }

        questionPanel.gameObject.SetActive(true);
        currentQuestion = mainManager.notAnsweredQuestionsList[0];
        questionText.text = string.Join(" ", mainManager.wordArray[currentQuestion]);
        for (int i = 0; i < answerButtons.Length; i++)
        {
            answerButtons[i].gameObject.SetActive(i < mainManager.splitAnswersArray[currentQuestion].Count);
            if (i < mainManager.splitAnswersArray[currentQuestion].Count)
            {
                answerButtons[i].GetComponentInChildren<Text>(true).text = mainManager.splitAnswersArray[currentQuestion][i];
            }
            answerButtons[i].interactable = true;
        }

        continueButton.interactable = false;
        questionPanel.alpha = 0;
        questionPanel.DOFade(1, 0.5f);
    }

    void AnswerClick(int k)
    {
        givenAnswer = mainManager.splitAnswersArray[currentQuestion][k];
        foreach (Button answerButton in answerButtons)
        {
            answerButton.interactable = false;
        }

        if (givenAnswer == mainManager.answersArray[currentQuestion].Split('#')[0])
        {
            StartCoroutine(WinCoroutine());
        }
        else
        {
            StartCoroutine(LoseCoroutine());
        }
    }

    /// <summary>
    /// Keeps the given answer, scores a right one, and takes the question off the ones to play;
    /// the full score completes the activity.
    /// </summary>
    protected void Check()
    {
        mainManager.givenAnswersArray[currentQuestion] = givenAnswer;
        if (givenAnswer == mainManager.answersArray[currentQuestion].Split('#')[0])
        {
            mainManager.activityData.score++;
            mainManager.activityData.isCompleted = mainManager.activityData.score == mainManager.activityData.totalScore;
        }

        mainManager.notAnsweredQuestionsList.Remove(currentQuestion);
        continueButton.interactable = true;
    }

    protected virtual IEnumerator WinCoroutine()
    {
        yield return null;
        Check();
    }

    protected virtual IEnumerator LoseCoroutine()
    {
        yield return null;
        Check();
    }

    void ContinueClick()
    {
        continueButton.interactable = false;
        StartCoroutine(FadeOutPanels());
    }

    /// <summary>
    /// Fades the question out, then starts the next round, or ends the game after its last shot.
    /// </summary>
    protected virtual IEnumerator FadeOutPanels()
    {
        questionPanel.DOFade(0, 0.5f);
        yield return new WaitForSeconds(0.5f);
        questionPanel.gameObject.SetActive(false);

        CurrentPlayingAnimationNumber++;
        if (CurrentPlayingAnimationNumber < Shots)
        {
            FadeInPanels();
        }
        else
        {
            EndGame();
        }
    }

    /// <summary>
    /// The questions not played go to the results panel, where they are answered with its dropdowns.
    /// </summary>
    void EndGame()
    {
        CurrentPlayingAnimationNumber = 0;
        mainManager.notAnsweredQuestionsList.Clear();
        StartCoroutine(resultsManager.BuildFinalPanel());
    }
}
