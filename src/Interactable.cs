/*
 * Toggles the attached MeshRenderer's visibility on each press and on each gaze enter or exit, so
 * an enter followed by an exit restores the original state.
 */
using System.Collections; using System.Collections.Generic; using UnityEngine;

public class Interactable : MonoBehaviour
{

    public void Pressed()
    {
        bool showStatus = GetComponent<MeshRenderer>().enabled;
        // The renderer's enabled flag is the only state, so a press between gaze enter and exit
        // inverts the final visibility.
        GetComponent<MeshRenderer>().enabled = showStatus = !showStatus;
    }

    public void OnGazeEnter()
    {
        bool showStatus = GetComponent<MeshRenderer>().enabled;
        GetComponent<MeshRenderer>().enabled = showStatus = !showStatus;
        print("gaze enter");
    }

    public void OnGazeExit()
    {
        bool showStatus = GetComponent<MeshRenderer>().enabled;
        GetComponent<MeshRenderer>().enabled = showStatus = !showStatus;
        print("gaze exit");
    }
}
