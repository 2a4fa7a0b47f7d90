/*
 * Runs the panel that holds several Lock puzzles and shows one at a time. Navigation shows the
 * chosen lock and slides a marker over its tab in UINavigation. CheckPhrase grades the current
 * lock once, updates the score and turns on the tab's child 1 or child 2 result mark. When every
 * lock has been checked, the panel waits two seconds, hands the solved indices to LockedItem and
 * hides itself. LockedItem later calls RestartClick and ActivateRequestedLock to play again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LocksContainer : MonoBehaviour
{
    public Lock[] locksArray;
    List<int> unlockedIDList = new List<int>();

    public Button nextLockBtn;
    public Button previousLockBtn;
    public Button checkBtn;
    public Image correctPhraseImage;
    public Image wrongPhraseImage;
    public Text createdPhrase;

    [HideInInspector]
    public int currentLockSelectedID;
    /// <summary>
    /// Indices of locks not yet checked; when the list empties, the panel closes.
    /// </summary>
    List<int> notCheckedLocks = new List<int>();
    int restartTimes;
    [HideInInspector]
    public int score;
    public Text scoreText;
    bool IsInfoLocks = true;

    [HideInInspector]
    public bool IsLockOpen;


    public LockedItem lockedItem;
    public List<GameObject> UINavigation;
    public GameObject currentQUI;
    bool firstEnter = true;
    public GameObject InfoLocks;

    private void OnDisable()
    {
        checkBtn.onClick.RemoveAllListeners();
    }
    private void OnEnable()
    {
        // The info panel shows on the first enable only.
        if (firstEnter)
        {
            InfoLocks.SetActive(true);
            firstEnter = false;
        }
        else
        {
            InfoLocks.SetActive(false);
        }

        InfoManager.MyVars.MyExInfo = InfoLocks;

        checkBtn.onClick.AddListener(CheckPhrase);
    }

    private void Awake()
    {
        for (int i = 0; i < locksArray.Length; i++)
        {
            notCheckedLocks.Add(i);
        }
        GetComponentInParent<ExZoomIn>().ExTotal = locksArray.Length;
        nextLockBtn.onClick.AddListener(OnNextClick);
        UpdateScore();
    }

    public void CloseLocksContainer()
    {

        StartCoroutine("WaitBeforeClose");
    }

    IEnumerator WaitBeforeClose()
    {
        yield return new WaitForSeconds(2);
        // unlockedIDList tells LockedItem which locks to open.
        lockedItem.Unlock(unlockedIDList);
        gameObject.SetActive(false);
    }

    void OnNextClick()
    {
        AudioClipManager.MyVars.PlayASound(AudioClipManager.MyVars.UIclick_);
        // Wraps around: with 3 locks, next from lock 2 goes to lock 0.
        ActivateRequestedLock((currentLockSelectedID + 1) % locksArray.Length);
    }

    void OnPreviousClick()
    {
        AudioClipManager.MyVars.PlayASound(AudioClipManager.MyVars.UIclick_);
        ActivateRequestedLock(currentLockSelectedID - 1);
    }

    public void ActivateRequestedLock(int requestedLockID)
    {
        // OpenLock reads this flag to ignore clicks on lock objects while the panel is in use.
        IsLockOpen = true;
        // Each lock can be checked only once until a restart.
        checkBtn.interactable = !locksArray[requestedLockID].isChecked;
        // Because hiding comes before showing, requesting the current lock leaves it visible.
        locksArray[currentLockSelectedID].gameObject.SetActive(false);
        locksArray[requestedLockID].gameObject.SetActive(true);
        currentLockSelectedID = requestedLockID;
        MoveCurrentQuestionUI();
        GenerateCreatedText();

        AudioClipManager.MyVars.PlayASound(AudioClipManager.MyVars.MyScoreLineNext);
    }

    private void MoveCurrentQuestionUI()
    {
        Vector3 tmpPos = currentQUI.transform.localPosition;
        tmpPos.x = UINavigation[currentLockSelectedID].transform.localPosition.x;
        currentQUI.transform.DOLocalMove(tmpPos, 1, false);
    }

    void CheckPhrase()
    {
        AudioClipManager.MyVars.PlayASound(AudioClipManager.MyVars.UIclick_);
        checkBtn.interactable = false;
        Lock tempLock = locksArray[currentLockSelectedID];
        tempLock.isChecked = true;
        notCheckedLocks.Remove(currentLockSelectedID);
        // Exact string match, so case and spacing matter, as built by Lock.
        if (tempLock.createdPhraseSoFar == tempLock.correctPhrase)
        {
            score += 1;
            tempLock.unlocked = true;
            unlockedIDList.Add(currentLockSelectedID);
            UINavigation[currentLockSelectedID].transform.GetChild(1).gameObject.SetActive(true);
			AudioClipManager.MyVars.PlayASound(AudioClipManager.MyVars.Ex_CorrectSound);
		}
        else
        {
            UINavigation[currentLockSelectedID].transform.GetChild(2).gameObject.SetActive(true);
			AudioClipManager.MyVars.PlayASound(AudioClipManager.MyVars.Ex_WrongSound);
		}

        UpdateScore();
        GenerateCreatedText();

        if (notCheckedLocks.Count == 0)
        {
            // Closes after the last check, whether or not that lock was solved.
            CloseLocksContainer();
        }
    }

    public void RestartClick()
    {
        unlockedIDList.Clear();
        restartTimes++;

        for (int i = 0; i < locksArray.Length; i++)
        {
            // Every tab button is enabled again on restart.
            UINavigation[i].transform.GetChild(0).GetComponent<Button>().interactable = true;
        }

        // If all locks were solved, everything is reset, reshuffled and scored from zero.
        // Otherwise the solved locks and the score stay, and only the failed locks are reopened
        // with their current word order.
        if (locksArray.Length == score)
        {
            score = 0;
            UpdateScore();
            for (int i = 0; i < locksArray.Length; i++)
            {
                UINavigation[i].transform.GetChild(1).gameObject.SetActive(false);
                locksArray[i].isChecked = false;
                locksArray[i].ResetKeyElements();
                locksArray[i].unlocked = false;
                notCheckedLocks.Add(i);
            }
        }
        else
        {
            for (int i = 0; i < locksArray.Length; i++)
            {
                if (!locksArray[i].unlocked)
                {
                    locksArray[i].isChecked = false;
                    notCheckedLocks.Add(i);
                    UINavigation[i].transform.GetChild(2).gameObject.SetActive(false);
                }
            }
        }
        

        GenerateCreatedText();
    }

    void GenerateCreatedText()
    {
        // The built phrase and the result images appear only after the lock is checked;
        // ColorizeTexts then marks each drum green or red.
        if(locksArray[currentLockSelectedID].isChecked)
        {
            createdPhrase.text = locksArray[currentLockSelectedID].createdPhraseSoFar;
        }
        else
        {
            createdPhrase.text = "";
        }
        correctPhraseImage.gameObject.SetActive(locksArray[currentLockSelectedID].unlocked && locksArray[currentLockSelectedID].isChecked);
        wrongPhraseImage.gameObject.SetActive(!locksArray[currentLockSelectedID].unlocked && locksArray[currentLockSelectedID].isChecked);
        locksArray[currentLockSelectedID].ColorizeTexts();
    }

    void UpdateScore()
    {
        // Shown as score/total, e.g. 2/3.
        scoreText.text = score + "/" + locksArray.Length;
    }
}
