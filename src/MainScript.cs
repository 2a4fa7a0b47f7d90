/*
 * Runs a tick-or-cross quiz: every child of this object is a question whose sentences each hold a
 * dropdown recording whether the player picked tick (isSelected) and whether they answered at all
 * (hasPlayed). Start restores those two flags from a save and, if the activity was already
 * checked, replays the check silently. Checking scores and locks correct answers, clears wrong
 * ones and rebuilds the two flat answer lists; restarting clears everything; OnDestroy writes the
 * lists back to the save. The lists are flattened in question-then-sentence order, so their length
 * must equal the total sentence count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using lib;

public class MainScript : MonoBehaviour
{
    //General
    [SerializeField] private Button checkBtn;
    [SerializeField] private Button restartBtn;
    [SerializeField] private Text scoreText;
    [SerializeField] private Sprite initialDropDownSprite;

    //Audio
    public AudioClip checkSound;
    public AudioClip restartSound;

    public TickCrossSave Save = new TickCrossSave();
    private NextActivityEvent nextActivityEvent = new NextActivityEvent();

    public SceneData SD;
    public ActivityData activityData;

    public List<GameObject> questionsList = new List<GameObject>();
    public List<bool> givenAnswersList = new List<bool>();
    public List<bool> hasPlayedList = new List<bool>();
    /// <summary>
    /// Gates the check sound and the attempt counter; it stays false until ChangeCountAttemptValue
    /// is called, so the check replayed in Start counts nothing.
    /// </summary>
    bool countAttempt;

    void Start()
    {
        countAttempt = false;
        SD = (SceneData)FindObjectOfType(typeof(SceneData));
        activityData = SD.activityData;
        // Fills Save in place from the store entry keyed by SD.lessonID + SD.sceneID; lists that
        // come back empty leave the current ones untouched.
        SaveLoadManager.Instance.Load<TickCrossSave>(SD.lessonID + SD.sceneID, Save);
        if (Save.givenAnswers.Count != 0)
        {
            givenAnswersList = Save.givenAnswers;
        }
        if (Save.hasPlayed.Count != 0)
        {
            hasPlayedList = Save.hasPlayed;
        }
        // Score restarts at zero here and is rebuilt by the OnCheckClick replay below when
        // isChecked is set.
        activityData.score = 0;
        checkBtn.onClick.AddListener(OnCheckClick);
        restartBtn.onClick.AddListener(OnRestartClick);
        UpdateScore();
        // Index into the flat saved lists; it advances once per sentence across all questions,
        // e.g. 2 questions with 3 sentences each read entries 0 to 5.
        int j = 0;
        foreach (Transform question in transform)
        {
            questionsList.Add(question.gameObject);
            foreach (GameObject sentence in question.GetComponent<Question>().sentencesList)
            {
                if (givenAnswersList.Count != 0)
                {
                    sentence.GetComponent<Sentence>().dropDown.GetComponent<DropDownScript>().isSelected = givenAnswersList[j];
                    sentence.GetComponent<Sentence>().dropDown.GetComponent<DropDownScript>().hasPlayed = hasPlayedList[j];
                    // Only answered dropdowns get a tick or cross sprite; unanswered ones keep
                    // their current sprite.
                    if (sentence.GetComponent<Sentence>().dropDown.GetComponent<DropDownScript>().hasPlayed)
                    {
                        if (sentence.GetComponent<Sentence>().dropDown.GetComponent<DropDownScript>().isSelected)
                        {
                            sentence.GetComponent<Sentence>().dropDown.GetComponent<Image>().sprite = DropDownScript.Instance.tickImage;
                        }
                        else
                        {
                            sentence.GetComponent<Sentence>().dropDown.GetComponent<Image>().sprite = DropDownScript.Instance.crossImage;
                        }
                    }
                    j++;
                }
            }
        }
        if (activityData.isChecked == true)
        {
            OnCheckClick();
        }
    }

    public void ChangeCountAttemptValue()
    {
        countAttempt = true;
    }

    private void OnCheckClick()
    {
        givenAnswersList.Clear();
        hasPlayedList.Clear();
        if (countAttempt == true)
        {
            EventManager.Instance.Dispatch(new SoundClipEvent() { audioClip = checkSound });
        }
        activityData.isChecked = true;
        nextActivityEvent.isEnabled = true;
        EventManager.Instance.Dispatch(nextActivityEvent);
        if (countAttempt == true)
        {
            activityData.attempts++;
        }
        foreach (GameObject question in questionsList)
        {
            foreach (GameObject sentence in question.GetComponent<Question>().sentencesList)
            {
                // Answered, still-interactable dropdown whose choice matches isCorrect: it is
                // locked so later checks skip it, and a point is added only when the right answer
                // is tick. For example isCorrect false with isSelected false locks the dropdown
                // but scores nothing.
                if (sentence.GetComponent<Sentence>().dropDown.GetComponent<DropDownScript>().isCorrect == sentence.GetComponent<Sentence>().dropDown.GetComponent<DropDownScript>().isSelected && sentence.GetComponent<Sentence>().dropDown.GetComponent<DropDownScript>().GetComponent<Button>().interactable == true && sentence.GetComponent<Sentence>().dropDown.GetComponent<DropDownScript>().hasPlayed == true)
                {
                    sentence.GetComponent<Sentence>().dropDown.GetComponent<Button>().interactable = false;
                    if (sentence.GetComponent<Sentence>().dropDown.GetComponent<DropDownScript>().isCorrect == true)
                    {
                        activityData.score++;
                    }
                }
                else if (sentence.GetComponent<Sentence>().dropDown.GetComponent<DropDownScript>().isCorrect != sentence.GetComponent<Sentence>().dropDown.GetComponent<DropDownScript>().isSelected && sentence.GetComponent<Sentence>().dropDown.GetComponent<DropDownScript>().GetComponent<Button>().interactable == true && sentence.GetComponent<Sentence>().dropDown.GetComponent<DropDownScript>().hasPlayed == true)
                {
                    // A wrong answer is reset to unanswered with the initial sprite so the player
                    // can try again; it stays interactable.
                    sentence.GetComponent<Sentence>().dropDown.GetComponent<DropDownScript>().hasPlayed = false;
                    sentence.GetComponent<Sentence>().dropDown.GetComponent<DropDownScript>().isSelected = false;
                    sentence.GetComponent<Sentence>().dropDown.GetComponent<Image>().sprite = initialDropDownSprite;
                }
                // Both lists are rebuilt for every sentence, locked or not, keeping them aligned
                // with the order Start reads them back in.
                givenAnswersList.Add(sentence.GetComponent<Sentence>().dropDown.GetComponent<DropDownScript>().isSelected);
                hasPlayedList.Add(sentence.GetComponent<Sentence>().dropDown.GetComponent<DropDownScript>().hasPlayed);
            }
        }
        // Hides each dropdown's tick and cross overlays in the scene.
        foreach (DropDownScript dropdown in FindObjectsOfType<DropDownScript>())
        {
            dropdown.tick.gameObject.SetActive(false);
            dropdown.cross.gameObject.SetActive(false);
        }
        UpdateScore();
        // Completion needs every point; score only grows on newly locked correct answers, so
        // repeated checks cannot count one twice.
        if (activityData.score == activityData.totalScore)
        {
            activityData.isCompleted = true;
            checkBtn.interactable = false;
        }
    }

    private void UpdateScore()
    {
        scoreText.text = activityData.score + " / " + activityData.totalScore;
    }

    private void OnRestartClick()
    {
        EventManager.Instance.Dispatch(new SoundClipEvent() { audioClip = restartSound });
        // Disables the next-activity event that each check enables.
        nextActivityEvent.isEnabled = false;
        EventManager.Instance.Dispatch(nextActivityEvent);
        checkBtn.interactable = true;
        activityData.isChecked = false;
        activityData.isCompleted = false;
        activityData.score = 0;
        UpdateScore();
        foreach (GameObject question in questionsList)
        {
            foreach (GameObject sentence in question.GetComponent<Question>().sentencesList)
            {
                // After a restart both lists stay empty, so a save written now makes the next
                // Start restore nothing.
                givenAnswersList.Clear();
                hasPlayedList.Clear();
                sentence.GetComponent<Sentence>().dropDown.GetComponent<Image>().sprite = initialDropDownSprite;
                sentence.GetComponent<Sentence>().dropDown.GetComponent<DropDownScript>().isSelected = false;
                sentence.GetComponent<Sentence>().dropDown.GetComponent<DropDownScript>().hasPlayed = false;
                sentence.GetComponent<Sentence>().dropDown.GetComponent<Button>().interactable = true;
            }
        }
        foreach (DropDownScript dropdown in FindObjectsOfType<DropDownScript>())
        {
            dropdown.tick.gameObject.SetActive(false);
            dropdown.cross.gameObject.SetActive(false);
        }
    }

    private void OnDestroy()
    {
        Save.givenAnswers = givenAnswersList;
        Save.hasPlayed = hasPlayedList;
        // The lists are copied into Save either way, but only persisted when the scene allows
        // saving.
        if (SD.enableSave == true)
        {
            SaveLoadManager.Instance.Save<TickCrossSave>(SD.lessonID + SD.sceneID, Save);
        }
    }
}
