using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Knows the scene on screen, which tells the pause and continue buttons whether there is a player.
/// </summary>
public class KeyboardManager : MonoBehaviour
{
    public static KeyboardManager MyVars;
    public Scene MyScene;

    void Awake()
    {
        MyVars = this;
        MyScene = SceneManager.GetActiveScene();
    }

    void Update()
    {
        MyScene = SceneManager.GetActiveScene();
    }
}
