/*
 * Scores a bomb hit on the cart body the same way a crate hit is scored. On the first bomb
 * collision while enabled, it greys the group's other carts, shows the cross and hides the crate
 * at once. It then judges the answer by cart id, colours the label and disables the whole group
 * through CartGroup. Finally it reports to the game controller.
 */
using UnityEngine;

public class CartBody : MonoBehaviour
{
    public Cart cart;
    public GameObject crossOut;
    bool disabled;

    CartGroup cg;

    private void Start()
    {
        // Start reads the CartGroup on the cart's parent; the collision handler relies on it.
        cg = cart.transform.parent.GetComponent<CartGroup>();
        disabled = false;
    }

    private void OnCollisionEnter(Collision c)
    {
        if (!disabled && c.gameObject.CompareTag("Bomb"))
        {
            DisableAdjacent();
            crossOut.SetActive(true);
            // Child 0 of this body's parent is the Crate; this hides it with no delay.
            transform.parent.GetChild(0).GetComponent<Crate>().SimulateCrateHit(c.impulse / Time.fixedDeltaTime);
            bool cor;

            // id is the triad index GameControllerShoot assigned, so only the cart showing
            // triad[0] counts as correct.
            if (cart.id == 0)
            {
                cor = true;
                cart.label.color = Color.green;
                AudioClipManager.MyVars.PlayASound(AudioClipManager.MyVars.Ex_CorrectSound);
            }
            else
            {
                cor = false;
                // Four parents up from the body (cart/0/0/1) is the cart group, which Restart
                // reshuffles later.
                cart.gm.AddIncorrectGroup(transform.parent.parent.parent.parent);
                cart.label.color = Color.red;
                AudioClipManager.MyVars.PlayASound(AudioClipManager.MyVars.Ex_WrongSound);
            }

            // Setting the flag ignores later bombs; DisableGroup then flags every other crate and
            // body in the group.
            disabled = true;
            cg.DisableGroup();
            cart.gm.IncrementSolved(cor);
        }
    }

    void DisableAdjacent()
    {
        foreach (Transform o in transform.parent.parent.parent.parent)
        {
            if (o != transform.parent.parent.parent)
                o.GetComponent<Cart>().DisableCrate();
        }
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
