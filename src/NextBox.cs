/*
 * When a bomb hits this box, the game moves on to the next cart group and the box plays its hit
 * animation.
 */
using UnityEngine;

public class NextBox : MonoBehaviour
{
    public GameControllerShoot gm;
    public Animator anim;

    private void OnCollisionEnter(Collision c)
    {
        if (c.gameObject.CompareTag("Bomb"))
        {
            gm.NextCartGroup();
            anim.SetTrigger("hit");
        }
    }
}
