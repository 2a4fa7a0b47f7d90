/*
 * Acts on all carts of one group together. DisableGroup freezes every crate and body after the
 * group is answered. SlideCart shifts every cart one 4.82-unit step left and wraps carts that pass
 * the limit.
 */
using UnityEngine;

public class CartGroup : MonoBehaviour
{
    public void DisableGroup()
    {
        foreach (Transform o in transform)
        {
            Crate c = o.GetChild(0).GetChild(0).GetChild(0).GetComponent<Crate>();
           
            if (!c.GetDisabled())
            {
                c.SetDisabled(true);
                // Only crates not yet flagged are made kinematic, so a crate just hit is left to
                // its own HideInSeconds.
                c.GetComponent<Rigidbody>().isKinematic = true;
            }

            CartBody b = o.GetChild(0).GetChild(0).GetChild(1).GetComponent<CartBody>();
            if (!b.GetDisabled())
            {
                b.SetDisabled(true);
            }
        }
    }

    public void SlideCart()
    {
        for(int i = 0; i < transform.childCount; i++)
        {
            // The controller calls this on every group, once per step, to bring a later group into
            // view.
            transform.GetChild(i).position -= new Vector3(4.82f, 0, 0);
            transform.GetChild(i).GetComponent<Cart>().ResetPosAnimationless();
        }
    }
}
