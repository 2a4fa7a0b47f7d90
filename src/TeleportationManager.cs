using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using LowPolyWater;

using UnityEngine.XR;

/// <summary>
/// Empty component; attaching it adds no behaviour.
/// </summary>
public class TeleportationManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    
}
