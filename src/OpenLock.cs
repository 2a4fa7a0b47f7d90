/*
 * Clicking this object opens the locks panel on lock currentLock and hides the shine, unless the
 * panel already has a lock open.
 */
using UnityEngine;

public class OpenLock : MonoBehaviour
{
    public LocksContainer locksContainer;
    public int currentLock;
    public GameObject ShineLock;

    public void OnMouseDown()
    {
        if (!locksContainer.IsLockOpen)
        {
            locksContainer.gameObject.SetActive(true);
            ShineLock.SetActive(false);
            locksContainer.ActivateRequestedLock(currentLock);

            AudioClipManager.MyVars.PlayASound(AudioClipManager.MyVars.OpenLock);
        }
    }
}
