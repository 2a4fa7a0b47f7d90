/*
 * Handles a bomb hitting a crate. It hides the crate after half a second, greys the other carts in
 * the group and shows the cross. It colours the label green or red by cart id and plays the
 * matching sound. A wrong group is recorded for Restart, then every crate and body in the group is
 * disabled and the answer is reported to GameControllerShoot. CartBody reuses the hiding step
 * through SimulateCrateHit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Crate : MonoBehaviour
{
    public Cart cart;
    public GameObject crateMesh;
    public GameObject crossOut;

    bool disabled;

    CartGroup cg;

    private void Start()
    {
        // The group is the cart's parent; DisableGroup is called on it after a hit.
        cg = cart.transform.parent.GetComponent<CartGroup>();
        disabled = false;
    }

    private void OnCollisionEnter(Collision c)
    {
        if (!disabled && c.gameObject.CompareTag("Bomb"))
        {
            // The half-second delay keeps the crate visible briefly after the impact.
            StartCoroutine(HideInSeconds(.5f));
            DisableAdjacent();
            crossOut.SetActive(true);
            bool cor;

            // id 0 is the cart whose label is triad[0], the correct word.
            if(cart.id == 0)
            {
                cor = true;
                cart.label.color = Color.green;
                AudioClipManager.MyVars.PlayASound(AudioClipManager.MyVars.Ex_CorrectSound);
            }
            else
            {
                cor = false;
                // The crate sits at cart/0/0/0, so four parents up is the cart group.
                cart.gm.AddIncorrectGroup(transform.parent.parent.parent.parent);
                cart.label.color = Color.red;
                AudioClipManager.MyVars.PlayASound(AudioClipManager.MyVars.Ex_WrongSound);
            }

            // Flag set before DisableGroup, so DisableGroup skips making this crate kinematic.
            disabled = true;
            cg.DisableGroup();
            cart.gm.IncrementSolved(cor);
        }
    }

    void DisableAdjacent()
    {
        foreach (Transform o in transform.parent.parent.parent.parent)
        {
            // The crate's own cart keeps its colour; every sibling is greyed and locked.
            if(o != transform.parent.parent.parent)
                o.GetComponent<Cart>().DisableCrate();
        }
    }

    /// <summary>
    /// Lets a cart-body hit hide the crate with no wait.
    /// </summary>
    public void SimulateCrateHit(Vector3 force)
    {
        StartCoroutine(HideInSeconds(0f));
    }

    IEnumerator HideInSeconds(float sec)
    {
        yield return new WaitForSeconds(sec);
        // With collider off and kinematic on, the crate no longer collides or moves;
        // Cart.ActivateCrate reverses this.
        crateMesh.GetComponent<SkinnedMeshRenderer>().enabled = false;
        GetComponent<BoxCollider>().enabled = false;
        GetComponent<Rigidbody>().isKinematic = true;
    }

    public void SetDisabled(bool d)
    {
        disabled = d;
    }

    public bool GetDisabled()
    {
        return disabled;
    }
}
