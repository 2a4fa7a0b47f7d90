/*
 * Places this object at a saved spawn point on Awake and makes the player's virtual camera follow
 * it, then shifts the camera's vertical screen framing according to what the object collides with.
 */
using Cinemachine;
using UnityEngine;

public class FixCameraPos : MonoBehaviour
{
    public GameObject VCameraPlayer;

    public GameObject[] MySavePos;
    

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    void Awake()
    {
        // CurPosDead must be a valid index into MySavePos.
        transform.localPosition = MySavePos[Platformer.ResetOnDeath.CurPosDead].transform.localPosition;

        VCameraPlayer.GetComponent<CinemachineVirtualCamera>().Follow = gameObject.transform;
    }

    public void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.name == "Plane")
        {
            print(other.gameObject.transform.localPosition.y);

            VCameraPlayer.GetComponent<CinemachineVirtualCamera>().GetCinemachineComponent<CinemachineFramingTransposer>().m_ScreenY = 0.75f;

        }
        else if (other.gameObject.name != "Plane")
        {
            print(other.gameObject.transform.localPosition.y+ other.gameObject.name);

            // Other objects change the framing only when their local height is above 1.8;
            // otherwise the last ScreenY stays.
            if (other.gameObject.transform.localPosition.y > 1.8f)
            {
                VCameraPlayer.GetComponent<CinemachineVirtualCamera>().GetCinemachineComponent<CinemachineFramingTransposer>().m_ScreenY = 0.5f;

            }

        }
    }
}
