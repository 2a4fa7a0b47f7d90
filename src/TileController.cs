using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A draggable word tile that a category board takes into its next free slot; it is graded by
/// its category id against the slot's.
/// </summary>
[RequireComponent(typeof(Collider))]
public class TileController : MonoBehaviour
{
    public float floatHeight = 3f;
    [Range(1f, 100f)]
    public float floatSmoothness = 30f;
    private int id;
    private float raycastLength;
    private Vector3 targetPos;
    private Quaternion targetRot;
    private Vector3 initPos;
    private Quaternion initRot;
    private Slot lastUsed;
    private bool locked;
    private bool isInCorrectSlot;

    void Start()
    {
        raycastLength = 20f;
        initPos = transform.position;
        initRot = transform.rotation;
        targetRot = Quaternion.Euler(0f, 0f, 0f);
        locked = false;
    }

    void OnMouseDrag()
    {
        if (locked)
        {
            return;
        }
        StopAllCoroutines();
        // Follows the pointer over the MouseMove layer at floatHeight in front of the boards.
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, raycastLength, 1 << LayerMask.NameToLayer("MouseMove")))
        {
            targetPos = new Vector3(hit.point.x, hit.point.y, floatHeight);
            transform.position = Vector3.MoveTowards(transform.position, targetPos, floatSmoothness * Time.deltaTime);
        }
    }

    void OnMouseUp()
    {
        if (locked)
        {
            return;
        }
        Cursor.visible = true;
        // The board under the tile's centre takes it into its next free slot; a full board or a
        // miss sends the tile home.
        Vector3 screenPos = Camera.main.WorldToScreenPoint(GetComponent<Collider>().bounds.center);
        if (Physics.Raycast(Camera.main.ScreenPointToRay(screenPos), out RaycastHit hit, raycastLength, 1 << LayerMask.NameToLayer("BoardSlot")))
        {
            BoardController board = hit.collider.GetComponentInParent<BoardController>();
            if (board != null)
            {
                Vector3 pos = board.SetTile(this, out Slot slot);
                if (slot != null)
                {
                    if (lastUsed != null)
                    {
                        lastUsed.SetInUse(false);
                    }
                    slot.SetInUse(true);
                    lastUsed = slot;
                    StartCoroutine(ReturnToPos(pos));
                    StartCoroutine(ReturnToRotation(targetRot));
                    return;
                }
            }
        }
        Reset();
    }

    IEnumerator ReturnToPos(Vector3 target)
    {
        while (transform.position != target)
        {
            transform.position = Vector3.MoveTowards(transform.position, target, floatSmoothness / 2.5f * Time.deltaTime);
            yield return null;
        }
    }

    IEnumerator ReturnToRotation(Quaternion target)
    {
        float speed = floatSmoothness * 15f;
        while (transform.rotation != target)
        {
            transform.rotation = Quaternion.RotateTowards(transform.rotation, target, speed * Time.deltaTime);
            yield return null;
        }
    }

    /// <summary>
    /// A tile in the slot of its own category is right. Every checked tile in a slot stays locked
    /// there until Reset.
    /// </summary>
    public bool EvaluateTile()
    {
        isInCorrectSlot = lastUsed != null && lastUsed.EvaluateCorrect(id);
        locked = lastUsed != null;
        if (isInCorrectSlot)
        {
            StopAllCoroutines();
        }
        return isInCorrectSlot;
    }

    public void SetId(int id)
    {
        this.id = id;
    }

    public bool GetIsInCorrectSlot()
    {
        return isInCorrectSlot;
    }

    public Slot GetLastUsed()
    {
        return lastUsed;
    }

    public void Reset()
    {
        StopAllCoroutines();
        StartCoroutine(ReturnToRotation(initRot));
        StartCoroutine(ReturnToPos(initPos));
        locked = false;
        isInCorrectSlot = false;
        if (lastUsed != null)
        {
            lastUsed.SetInUse(false);
            lastUsed = null;
        }
    }

    public bool IsInStartPosition()
    {
        return transform.position == initPos && transform.rotation == initRot;
    }
}
