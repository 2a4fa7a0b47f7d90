/*
 * Restarts the targets exercise and plays a hit animation when a Bomb-tagged object strikes this
 * box.
 */
using UnityEngine;

public class RestartBoxTargets : MonoBehaviour
{
    public GameControllerTargets gm;
    public Animator anim;
   
  
    void OnCollisionEnter(Collision c)
    {
        if (c.gameObject.CompareTag("Bomb")) //restart the exercise
        {
            gm.Restart();
            anim.SetTrigger("hit");

        }
    }

}
