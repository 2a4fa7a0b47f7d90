/*
 * Prints a message when a trigger collider named rollingpin enters this object.
 */
using UnityEngine;

public class GettingHit : MonoBehaviour
{
    void Start()
    {
        
    }

    
    void Update()
    {
        
    }

    void OnTriggerEnter(Collider other)
    {

        if (other.gameObject.name == "rollingpin")
        {
            print("weaponhit");

        }
    }
}
