/*
 * Stores its category in the static VideoControllersScript.videoCategory for later path building.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetVideoCategory : MonoBehaviour
{
    public string currentVideoCategory;

    public void Click()
    {
        VideoControllersScript.videoCategory = currentVideoCategory;
    }
}
