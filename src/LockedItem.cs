/*
 * Plays the reward sequence once the lock panel closes: the solved locks open, then the door.
 * After that a restart button may be offered and the score is handed to the parent ExZoomIn before
 * zooming out. Restarting closes the door, reopens the LocksContainer and shows its first unsolved
 * lock.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LockedItem : MonoBehaviour
{
    public List<GameObject> locks;
    public GameObject door;
    public LocksContainer locksContainer;
    public Button restartBtn;

    int restartTimes;

    private void OnDisable()
    {
        // The listener is added on enable and removed here, so each enable registers it once.
        restartBtn.onClick.RemoveAllListeners();
        restartBtn.GetComponent<Button>().interactable = false;
    }

    private void OnEnable()
    {
        restartBtn.onClick.AddListener(RestartClick);
        restartBtn.GetComponent<Button>().interactable = false;
    }

    private void Awake()
    {

    }


    public void Unlock(List<int> lockedIDList)
    {
        restartBtn.interactable = false;

        GetComponentInParent<ExZoomIn>().infoBtn.interactable = false;
        StartCoroutine(UnlockLocks(lockedIDList));
    }

    IEnumerator UnlockLocks(List<int> lockedIDList)
    {
        
        for (int i = 0; i < locks.Count; i++)
        {
            // Only locks whose index is in lockedIDList open; the container fills that list with
            // the locks solved there.
            if (lockedIDList.IndexOf(i) >= 0)
            {
                locks[i].GetComponent<Animator>().Play("Lock_Small_OPEN");
            }

        }
		AudioClipManager.MyVars.PlayASound(AudioClipManager.MyVars.LockRelease);
		yield return new WaitForSeconds(0.001f);
        door.GetComponent<Animator>().Play("Open");
		AudioClipManager.MyVars.PlayASound(AudioClipManager.MyVars.RockDoor);
		// Waiting a frame lets the animator enter the Open state, so the length read next belongs
		// to that clip.
		yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(door.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
        restartBtn.gameObject.SetActive(true);
        // restartTimes counts restarts, so the button is offered for at most two of them.
        if (restartTimes < 2)
        {
            restartBtn.interactable = true;
        }
        GetComponentInParent<ExZoomIn>().ExScore = locksContainer.score;
        GetComponentInParent<ExZoomIn>().ZoomOut_();
    }

    public void RestartClick()
    {
        AudioClipManager.MyVars.PlayASound(AudioClipManager.MyVars.UIclick_);
        restartBtn.interactable = false;
        restartTimes++;
        StartCoroutine(LockLocks());
    }

    IEnumerator LockLocks()
    {
        // The locks close again only when every lock had been solved, which matches the full reset
        // done by the container's RestartClick.
        if (locksContainer.score == locksContainer.locksArray.Length)
        {
			for (int i = 0; i < locks.Count; i++)
			{

				locks[i].GetComponent<Animator>().Play("Lock");
				yield return new WaitForSeconds(0.1f);

			}
		}
        

        GetComponentInParent<ExZoomIn>().ZoomInByRestart();

        door.GetComponent<Animator>().Play("Close");
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(door.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);


        locksContainer.gameObject.SetActive(true);
        locksContainer.RestartClick();

        
        // Opens the first lock not yet unlocked; after a full reset that is lock 0.
        for (int i = 0; i < locksContainer.locksArray.Length; i++)
        {
            if (!locksContainer.locksArray[i].unlocked)
            {
                locksContainer.ActivateRequestedLock(i);
                break;
            }
        }
    }
}
