/*
 * Loads the scene named "main" when the back-to-menu handler is called.
 */
using System.Collections; using System.Collections.Generic; using UnityEngine; using UnityEngine.SceneManagement;

public class UIInteraction : MonoBehaviour
{
    public void OnBackToMenu()
    {
        SceneManager.LoadScene(("main"));
    }
}
