/*
 * Moves the targets exercise to its next question and plays a hit animation when a Bomb-tagged
 * object strikes this box.
 */
using UnityEngine;

public class NextBoxTargets : MonoBehaviour
{
    public GameControllerTargets gm;
    public Animator anim;
    
 
    void OnCollisionEnter(Collision c)
    {
        if (c.gameObject.CompareTag("Bomb")) //go to next question
        {
            gm.NextQuestion();
            anim.SetTrigger("hit");

        }
    }

}
