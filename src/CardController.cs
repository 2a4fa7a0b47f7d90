/*
 * Lets the player drag a card over a "MouseMove" surface and drop it into a free "CardSlot", or
 * sends it back to its start otherwise. Dragging stops any running coroutines and moves the card
 * directly. Releasing it starts ReturnToPos and ReturnToRotation coroutines that glide it to a
 * slot or to its starting pose. Each card keeps the one slot it occupies in lastUsed and sets that
 * slot's in-use flag as it moves between slots. EvaluateCard asks that slot about the card's id,
 * shows a result child and locks the card against input until Reset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(DragRotatorReverse))]
public class CardController : MonoBehaviour
{
    #region [Settings]
    public float floatHeight = 0.4f;
    [Range(1f, 100f)]
    public float floatSmoothness = 30f;
    #endregion

    #region [Privates]
    private int id;

    private float raycastLength;

    private Vector3 targetPos;
    private Quaternion targetRot;
    private Vector3 initPos;
    private Quaternion initRot;

    private Slot lastUsed;

    private bool isCorrect;
    public bool locked;
    #endregion

    #region [Functions]
    void Start()
    {
        isCorrect = false;
        raycastLength = 20f;
        initPos = transform.position;
        initRot = transform.rotation;
        // Cards placed in a slot are turned to the identity rotation.
        targetRot = Quaternion.Euler(0, 0, 0);
        locked = false;
    }

    void OnMouseDrag()
    {
        if (locked) return;

        // Halts any glide or rotation coroutine so it does not fight the drag.
        StopAllCoroutines();
        GetComponent<DragRotatorReverse>().enabled = true;

        Cursor.visible = true;
        RaycastHit hit;
        // Only colliders on the MouseMove layer within 20 units are hit. The card follows the hit
        // point at floatHeight and moves at most floatSmoothness units per second.
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, raycastLength, 1 << LayerMask.NameToLayer("MouseMove")))
        {
            targetPos = new Vector3(hit.point.x, floatHeight, hit.point.z);
            transform.position = Vector3.MoveTowards(transform.position, targetPos, floatSmoothness * Time.deltaTime);
            if (transform.rotation == targetRot)
            {
                GetComponent<DragRotatorReverse>().enabled = true;
            }
        }

    }

    void OnMouseUp()
    {
        if (locked) return;

        GetComponent<DragRotatorReverse>().enabled = false;

        Cursor.visible = true;
        RaycastHit hit;
        // Casts from the camera through the centre of the card's collider, so the slot under the
        // card body is chosen, not the slot under the cursor.
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Camera.main.WorldToScreenPoint(GetComponent<Collider>().bounds.center)), out hit, raycastLength, 1 << LayerMask.NameToLayer("CardSlot")))
        {
            Slot otherSlot = hit.collider.GetComponent<Slot>();
            if (!otherSlot.IsInUse())
            {
                // Rests slightly above and behind the slot: a slot at (1, 0, 2) gives (1, 0.05,
                // 2.02).
                Vector3 _tmpPos = new Vector3(hit.collider.transform.position.x, hit.collider.transform.position.y + 0.05f, hit.collider.transform.position.z + 0.02f);
                StartCoroutine(ReturnToPos(_tmpPos));
                StartCoroutine(ReturnToRotation(targetRot));
                if (lastUsed != null)
                {
                    lastUsed.SetInUse(false);
                }
                otherSlot.SetInUse(true);
                lastUsed = otherSlot;
                return;
            }
        }
        Reset();

    }

    /// <summary>
    /// Glides in two stages: first across at floatHeight to above the target, then straight down to
    /// it. With floatSmoothness 30, a trip home runs at 10 then 7.5 units per second. A trip to a
    /// slot, with speed divided by 5, runs at 2 then 1.5.
    /// </summary>
    IEnumerator ReturnToPos(Vector3 target)
    {
        Vector3 tmpPos = new Vector3(target.x, floatHeight, target.z);
        float speed = floatSmoothness;
        if (target != initPos)
        {
            speed /= 5;
        }
        // first stage
        while (transform.position != tmpPos)
        {
            transform.position = Vector3.MoveTowards(transform.position, tmpPos, speed / 3f * Time.deltaTime);
            yield return null;
        }
        if (target == initPos)
        {
            // On the way home, the turn back to the starting rotation begins only once the card is
            // above its start.
            StartCoroutine(ReturnToRotation(initRot));
        }
        // second stage
        while (transform.position != target)
        {
            transform.position = Vector3.MoveTowards(transform.position, target, (speed / 4f) * Time.deltaTime);
            yield return null;
        }
    }

    IEnumerator ReturnToRotation(Quaternion target)
    {
        // Degrees per second, so 30 gives 450.
        float speed = floatSmoothness * 15;
        while (transform.rotation != target)
        {
            transform.rotation = Quaternion.RotateTowards(transform.rotation, target, speed * Time.deltaTime);
            yield return null;
        }
    }

    public bool EvaluateCard()
    {
        if (lastUsed != null)
        {
            bool evaluation = lastUsed.EvaluateCorrect(id);
            // Child 1 marks a correct placement and child 2 a wrong one.
            transform.GetChild(1).gameObject.SetActive(evaluation);
            transform.GetChild(2).gameObject.SetActive(!evaluation);
            locked = true;
            if (evaluation)
            {
                isCorrect = true;
                // Ends any glide still running, so the locked card stays where it is.
                StopAllCoroutines();
            }
            else
            {
                isCorrect = false;
                
            }
            return evaluation;
        }
        // With no slot the card counts as wrong but stays unlocked.
        transform.GetChild(1).gameObject.SetActive(false);
        transform.GetChild(2).gameObject.SetActive(true);
        return false;
    }

    public void SetLocked(bool state)
    {
        locked = state;
    }

    public void SetId(int id)
    {
        this.id = id;
    }

    public bool GetLocked()
    {
        return locked;
    }

    public bool GetIsCorrect()
    {
        return isCorrect;
    }

    public void Reset()
    {
        // Keeps the current yaw and restores only the initial pitch and roll.
        Quaternion tmpRot = Quaternion.Euler(new Vector3(initRot.eulerAngles.x, transform.rotation.eulerAngles.y, initRot.eulerAngles.z));
        StartCoroutine(ReturnToRotation(tmpRot));
        StartCoroutine(ReturnToPos(initPos));
        transform.GetChild(1).gameObject.SetActive(false);
        transform.GetChild(2).gameObject.SetActive(false);
        if (lastUsed != null)
        {
            lastUsed.SetInUse(false);
            lastUsed = null;
        }
        locked = false;
    }

    public bool IsInStartPosition()
    {
        if(transform.position == initPos && transform.rotation == initRot)
        {
            return true;
        }
        return false;
    }

    public Slot GetLastUsed()
    {
        return lastUsed;
    }
    #endregion
}
