/*
 * Builds and grades the results panel at the end of an activity. BuildFinalPanel clones a template
 * row for each question, lays out its words with overlays on the blanks and a dropdown of options,
 * and locks rows that already have a given answer. CheckAllBtnClick grades the remaining rows from
 * their dropdown captions, and RestartClick removes the rows and then either reopens the wrong
 * answers or resets the whole activity. Row indices match question indices in MainManager's
 * arrays, where an empty given answer means unanswered. Start must run before the panel is built.
 */
using lib;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ResultsManager : MonoBehaviour
{
    public Button restartBtn;
    public Button checkAllBtn;
    public Text finalScoreText;
    public Scrollbar Scrollbar;
    public GameObject finalPanelQuestionContainer;
    /// <summary>
    /// Holds one row per question in build order, so index i is question i; RestartClick empties
    /// it.
    /// </summary>
    List<GameObject> finalPanelQuestionContainerList = new List<GameObject>();
    GameObject newFinalPanelQuestionContainer;
    Text finalPanelText;
    Text placeAnswer;
    Text newFinalPanelText;
    /// <summary>
    /// The width of the template's question text, used as the line width when estimating where each
    /// word falls.
    /// </summary>
    float maxFinalPanelLineWidth;
    /// <summary>
    /// One event instance is reused: it is dispatched enabled after checking and disabled on a full
    /// reset.
    /// </summary>
    NextActivityEvent nextActivityEvent = new NextActivityEvent();
    MainManager mainManager;
    void Start()
    {
        finalPanelText = finalPanelQuestionContainer.GetComponent<QuestionContainer>().questionText;

        maxFinalPanelLineWidth = finalPanelText.rectTransform.rect.width;

        checkAllBtn.onClick.AddListener(CheckAllBtnClick);
        restartBtn.onClick.AddListener(RestartClick);

        mainManager = GetComponentInParent<MainManager>();
    }

    void CheckAllBtnClick()
    {
        mainManager.activityData.isChecked = true;

        nextActivityEvent.isEnabled = true;
        EventManager.Instance.Dispatch(nextActivityEvent);

        checkAllBtn.interactable = false;
        for (int i = 0; i < finalPanelQuestionContainerList.Count; i++)
        {
            // Only unanswered rows are graded, so answers kept from an earlier round are not
            // scored again.
            if (mainManager.givenAnswersArray[i] == "")
            {
                // The caption becomes the given answer, and an untouched dropdown still shows the
                // "..." set by BuildFinalPanel; a correct choice equals the text before '#', so
                // for "red ... blue#x" it must read "red ... blue".
                mainManager.givenAnswersArray[i] = finalPanelQuestionContainerList[i].GetComponent<QuestionContainer>().dropdown.captionText.text;

                //Current Option is correct
                if (finalPanelQuestionContainerList[i].GetComponent<QuestionContainer>().dropdown.captionText.text == mainManager.answersArray[i].Split('#')[0])
                {
                    finalPanelQuestionContainerList[i].GetComponent<QuestionContainer>().correctSign.SetActive(true);
                    mainManager.activityData.score++;
                    UpdateScore();
                }

                //Current Option is wrong
                else
                {
                    finalPanelQuestionContainerList[i].GetComponent<QuestionContainer>().wrongSign.gameObject.SetActive(true);

                    // Each blank overlay under the question text is filled with the matching piece
                    // of the correct answer split on " ... ", so "red ... blue" puts "red" in the
                    // first blank and "blue" in the second; there must be at least as many pieces
                    // as blanks.
                    for (int o = 0; o < finalPanelQuestionContainerList[i].GetComponent<QuestionContainer>().questionText.transform.childCount; o++)
                    {
                        finalPanelQuestionContainerList[i].GetComponent<QuestionContainer>().questionText.transform.GetChild(o).GetComponent<Text>().text = mainManager.answersArray[i].Split('#')[0].Split(new string[] { " ... " }, StringSplitOptions.None)[o];
                    }
                }

                finalPanelQuestionContainerList[i].GetComponent<QuestionContainer>().dropdown.interactable = false;
            }
        }

        // Completion compares the score with activityData.totalScore, while the score label
        // compares it with totalQuestions.
        if (mainManager.activityData.score == mainManager.activityData.totalScore)
        {
            mainManager.activityData.isCompleted = true;
        }
    }

    public IEnumerator BuildFinalPanel()
    {
        yield return new WaitForEndOfFrame();

        // The check button stays locked unless some row turns out to be unanswered.
        checkAllBtn.interactable = false;

        mainManager.CanvasResults.SetActive(true);

        UpdateScore();

        // A hidden clone of the template text measures the width of each word and is destroyed
        // once the panel is built.
        Text countWidthText = Instantiate(finalPanelText, finalPanelQuestionContainer.transform.parent);
        countWidthText.gameObject.SetActive(false);
        for (int i = 0; i < mainManager.totalQuestions; i++)
        {
            // x estimates where the current word starts on its line.
            float x = 0;
            newFinalPanelQuestionContainer = Instantiate(finalPanelQuestionContainer, finalPanelQuestionContainer.transform.parent);
            newFinalPanelQuestionContainer.transform.SetSiblingIndex(i);
            newFinalPanelQuestionContainer.SetActive(true);
            newFinalPanelQuestionContainer .name = "Question" + (i + 1).ToString();
            newFinalPanelQuestionContainer.GetComponent<QuestionContainer>().number.text = (i + 1).ToString() + ".";
            finalPanelQuestionContainerList.Add(newFinalPanelQuestionContainer);

            newFinalPanelText = newFinalPanelQuestionContainer.GetComponent<QuestionContainer>().questionText;
            int count = 0;

            for (int o = 0; o < mainManager.wordArray[i].Length; o++)
            {
                countWidthText.text = mainManager.wordArray[i][o];
                if (mainManager.wordArray[i][o].Contains("\n") || (x + countWidthText.preferredWidth) > maxFinalPanelLineWidth)
                {
                    x = 0;
                }

                newFinalPanelText.text += (mainManager.wordArray[i][o] + " ");

                // Each word containing '_' gets its own overlay Text, anchored top-left and
                // numbered by count, so it pairs with the count-th piece of the correct answer.
                if (mainManager.wordArray[i][o].Contains("_"))
                {
                    placeAnswer = Instantiate(finalPanelText, newFinalPanelText.transform);
                    placeAnswer.name = "Answer" + (i + 1).ToString() + "_" + (count + 1).ToString();
                    placeAnswer.alignment = TextAnchor.LowerCenter;
                    placeAnswer.horizontalOverflow = HorizontalWrapMode.Overflow;
                    placeAnswer.rectTransform.anchorMax = new Vector2(0, 1);
                    placeAnswer.rectTransform.anchorMin = new Vector2(0, 1);

                    // A trailing character that is not an underscore, such as the comma in "___,",
                    // is dropped so the overlay is sized to the blank alone.
                    if (mainManager.wordArray[i][o][mainManager.wordArray[i][o].Length - 1] != '_')
                    {
                        placeAnswer.text = mainManager.wordArray[i][o].Remove(mainManager.wordArray[i][o].Length - 1);
                    }
                    else
                    {
                        placeAnswer.text = mainManager.wordArray[i][o];
                    }

                    // y is the overlay's height minus the question text's height so far, which
                    // already includes this word.
                    placeAnswer.transform.localPosition = new Vector3(x, placeAnswer.preferredHeight - newFinalPanelText.preferredHeight, 0);
                    // The size is fixed from the underscores before the text is replaced by the
                    // answer or cleared.
                    placeAnswer.rectTransform.sizeDelta = new Vector2(placeAnswer.preferredWidth, placeAnswer.preferredHeight);

                    if (mainManager.givenAnswersArray[i] != "")
                    {
                        placeAnswer.text = mainManager.answersArray[i].Split('#')[0].Split(new string[] { " ... " }, StringSplitOptions.None)[count];
                    }
                    else
                    {
                        placeAnswer.text = "";
                    }

                    count++;
                }

                countWidthText.text = mainManager.wordArray[i][o] + " ";
                x += countWidthText.preferredWidth;
            }

            List<string> options = new List<string>(mainManager.splitAnswersArray[i]);
            newFinalPanelQuestionContainer.GetComponent<QuestionContainer>().dropdown.AddOptions(options);

            //Check previously given answers
            if (mainManager.givenAnswersArray[i] != "")
            {
                //Current Option is correct
                if (mainManager.givenAnswersArray[i] == mainManager.answersArray[i].Split('#')[0])
                {
                    newFinalPanelQuestionContainer.GetComponent<QuestionContainer>().correctSign.SetActive(true);
                }

                //Current Option is wrong
                else
                {
                    newFinalPanelQuestionContainer.GetComponent<QuestionContainer>().wrongSign.gameObject.SetActive(true);
                }

                newFinalPanelQuestionContainer.GetComponent<QuestionContainer>().dropdown.interactable = false;
            }

            else
            {
                checkAllBtn.interactable = true;
            }
        }

        yield return new WaitForEndOfFrame();

        Scrollbar.value = 1;

        for (int i = 0; i < finalPanelQuestionContainerList.Count; i++)
        {
            // Captions are set after the second frame wait, showing the given answer or "..." for
            // an open row, which CheckAllBtnClick later reads as the choice.
            if (mainManager.givenAnswersArray[i] != "")
            {
                finalPanelQuestionContainerList[i].GetComponent<QuestionContainer>().dropdown.captionText.text = mainManager.givenAnswersArray[i];
            }
            else
            {
                finalPanelQuestionContainerList[i].GetComponent<QuestionContainer>().dropdown.captionText.text = "...";
            }
        }

        Destroy(countWidthText.gameObject);
    }

    void RestartClick()
    {
        foreach (GameObject questionContainer in finalPanelQuestionContainerList)
        {
            Destroy(questionContainer.gameObject);
        }

        finalPanelQuestionContainerList.Clear();

        mainManager.CanvasResults.SetActive(false);

        // An attempt is counted only when the check button is locked, which happens when every row
        // was already answered or the check was pressed.
        if (!checkAllBtn.interactable) mainManager.activityData.attempts++;

        // Below a full score the round continues with only wrong or unanswered questions reopened;
        // a full score clears the saved state, resets the score to zero, re-initializes
        // MainManager and hides the gameplay players.
        if (mainManager.activityData.score != mainManager.totalQuestions)
        {
            FindWrongAnswers();
            mainManager.notAnsweredQuestionsList = mainManager.wrongAnswersGiven;
        }
        else
        {
            mainManager.activityData.isChecked = false;

            nextActivityEvent.isEnabled = false;
            EventManager.Instance.Dispatch(nextActivityEvent);

            mainManager.activityData.isCompleted = false;
            mainManager.Save.gamePlayState = false;
            mainManager.Save.notAnsweredQuestionsList = null;
            mainManager.activityData.score = 0;
            mainManager.Initialize();
            mainManager.checkGameState();
            foreach (var player in mainManager.GamePlayPlayers)
            {
                player.SetActive(false);
            }
        }

        // Both paths then reshuffle the answers and fade the gameplay panels back in.
        mainManager.RandomizeAnswersArray();

        FindObjectOfType<GamePlayManager>().FadeInPanels();
    }

    void FindWrongAnswers()
    {
        for (int i = 0; i < mainManager.totalQuestions; i++)
        {
            // An unanswered question has an empty given answer, which also differs from the
            // correct text, so it is reopened too; its index is appended to wrongAnswersGiven.
            if (mainManager.givenAnswersArray[i] != mainManager.answersArray[i].Split('#')[0])
            {
                mainManager.givenAnswersArray[i] = "";
                mainManager.wrongAnswersGiven.Add(i);
            }
        }
    }

    void UpdateScore()
    {
        finalScoreText.text = mainManager.activityData.score.ToString() + " / " + mainManager.totalQuestions.ToString();

        // The label uses the same full-score test as RestartClick, so "RESTART" means a full reset
        // follows.
        if (mainManager.activityData.score == mainManager.totalQuestions)
        {
            restartBtn.GetComponentInChildren<Text>().text = "RESTART";
        }
        else
        {
            restartBtn.GetComponentInChildren<Text>().text = "TRY AGAIN";
        }
    }
}
