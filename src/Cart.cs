/*
 * Shows one word on a mine cart and moves the cart with its animator. When the animation finishes,
 * it puts the cart back and gives control to GameControllerShoot. Update waits until layer 0's
 * clip passes normalized time 1. It then starts ResetCart, which rewinds the clip and moves the
 * cart back by moveOffset, or wraps it to resetPos. A frame later it turns the animator off,
 * re-enables shooting and closes the doors. Restart uses the crate methods to grey out, lock and
 * restore a cart's crate.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Cart : MonoBehaviour
{
    public GameControllerShoot gm;
    public GameObject lockCanvas;
    public Text label;
    public Vector3 moveOffset;
    public Vector3 resetPos;
    public Vector3 initPos;
    public int id;


    private Animator anim;

    private void Awake()
    {
        // Captured in Awake, so it holds the scene position before GameControllerShoot.Start
        // assigns resetPos; ReturnToInitPos restores it.
        initPos = transform.position;
        anim = GetComponent<Animator>();
        // AlwaysAnimate keeps the clip advancing off-screen, so Update still sees it finish and
        // the cart still resets.
        anim.cullingMode = AnimatorCullingMode.AlwaysAnimate;
    }

    // Update is called once per frame
    void Update()
    {
        if (anim.enabled)
        {
            // A normalizedTime above 1 means the clip completed a full pass; ResetCart turns the
            // animator off, which stops this check from firing again.
            if(anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 1)
            {
                StartCoroutine(ResetCart(moveOffset));
            }
        }
    }

    IEnumerator ResetCart(Vector3 offset)
    {
        anim.Play(0, -1, 0f);
        // Once the cart sits more than 15.0073 units left of its great-grandparent it wraps to
        // resetPos, the position of the same slot in group 2; otherwise it steps back by the
        // offset.
        if (transform.position.x < transform.parent.parent.parent.position.x - 15.0073f)
        {
            transform.position = resetPos;
        }
        else
        {
            transform.position -= offset;
        }

        // Waits one frame before the animator is turned off and shooting is allowed again.
        yield return null;
        anim.enabled = false;
        // Every cart runs this coroutine, so SetReadyState(true) and the door close happen once
        // per cart.
        gm.SetReadyState(true);
        gm.doors.SetBool("open", false);
    }

    public void ResetPosAnimationless()
    {
        // Same wrap rule as ResetCart, but with a larger threshold, for CartGroup.SlideCart's
        // fixed 4.82 shift.
        if(transform.position.x < transform.parent.parent.parent.position.x - 18.8073f)
        {
            transform.position = resetPos;
        }
    }

    public void ReturnToInitPos()
    {
        transform.position = initPos;
    }

    public void EnableAnim()
    {
        anim.enabled = true;
    }

    public void DisableCrate()
    {
        // The 0.4 grey on child 1 plus the lock canvas marks a cart as not chosen; EnableCrate
        // reverses both.
        transform.GetChild(1).GetComponent<Renderer>().material.color = new Color(.4f, .4f, .4f);
        lockCanvas.SetActive(true);
    }

    public void EnableCrate()
    {
        transform.GetChild(1).GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f);
        lockCanvas.SetActive(false);
    }

    public void ActivateCrate()
    {
        // Undoes a hit: shows the mesh, re-enables collider and physics on the crate at child path
        // 0/0/0, clears the Crate and CartBody flags, and deactivates the object at 0/0/1/2/2.
        transform.GetChild(1).GetComponent<SkinnedMeshRenderer>().enabled = true;
        transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<BoxCollider>().enabled = true;
        transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Rigidbody>().isKinematic = false;
        transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Crate>().SetDisabled(false);
        transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<CartBody>().SetDisabled(false);
        transform.GetChild(0).GetChild(0).GetChild(1).GetChild(2).GetChild(2).gameObject.SetActive(false);
    }
}
