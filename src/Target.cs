/*
 * Each target is one answer candidate, and its siblings are the other candidates. A Bomb hit on an
 * unanswered target locks all siblings and reports its sibling index, and whether its id is 0, the
 * correct triad entry, to the controller. The controller calls EnableAll and DisableAdjacent to
 * restore these locks when questions change.
 */
using UnityEngine;

public class Target : MonoBehaviour
{
    public int id;
    public GameObject lockCanvas;

    public bool answered;
    public GameControllerTargets gm;
    void OnCollisionEnter(Collision c)
    {
        // The hit animation plays on any collision, even after the target has been answered.
        GetComponent<Animator>().SetTrigger("hit");

        if (c.gameObject.CompareTag("Bomb") && !answered) //register the answer
        {

            DisableAdjacent();
            answered = true;
            if (id == 0)
            {
                gm.UpdateAnsweredTarget(true, transform.GetSiblingIndex());
            }
            else
            {
                gm.UpdateAnsweredTarget(false, transform.GetSiblingIndex());
            }

        }
    }

    /// <summary>
    /// Greys out and locks every sibling but this one, and marks all of them answered, this one
    /// included, so later hits don't count.
    /// </summary>
    public void DisableAdjacent()
    {
        answered = true;
        foreach (Transform child in transform.parent)
        {
            if (child != transform)
            {
                child.GetComponent<Target>().DisableTarget();
                child.GetComponent<Target>().answered = true;
            }
        }
    }

    /// <summary>
    /// Clears the lock and the answered flag on every sibling, this target included.
    /// </summary>
    public void EnableAll()
    {
        foreach (Transform child in transform.parent)
        {
            child.GetComponent<Target>().EnableTarget();
            child.GetComponent<Target>().answered = false;
        }
    }

    void DisableTarget()
    {
        transform.GetChild(0).GetComponent<Renderer>().material.color = new Color(0.4f, 0.4f, 0.4f);
        lockCanvas.SetActive(true);
    }

    void EnableTarget()
    {
        transform.GetChild(0).GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f);
        lockCanvas.SetActive(false);
    }
}
