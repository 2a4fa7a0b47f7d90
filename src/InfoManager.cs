using UnityEngine;

/// <summary>
/// Knows the info panel of the exercise on screen, which the exercise sets when it opens.
/// </summary>
public class InfoManager : MonoBehaviour
{
    public static InfoManager MyVars;
    public GameObject MyExInfo;

    void Awake()
    {
        MyVars = this;
    }
}
