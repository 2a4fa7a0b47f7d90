using UnityEngine;

/// <summary>
/// Holds no behaviour; its Start and Update are empty.
/// </summary>
public class GameManager : MonoBehaviour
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
