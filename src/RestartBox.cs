/*
 * When a bomb hits this box, the round restarts and the box plays its hit animation.
 */
using UnityEngine;

public class RestartBox : MonoBehaviour
{
    public GameControllerShoot gm;
    public Animator anim;

    private void OnCollisionEnter(Collision c)
    {
        if (c.gameObject.CompareTag("Bomb"))
        {
            gm.Restart();
            anim.SetTrigger("hit");
        }
    }
}
