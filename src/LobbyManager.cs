/*
 * Activates the lobby object for MenuManager's current zero-based level at start.
 */
using UnityEngine;

public class LobbyManager : MonoBehaviour
{
    public GameObject[] MyLobbyManager;
    void Start()
    {
        MyLobbyManager[MenuManager.MyVars.MyLevel].SetActive(true);
    }

    void Update()
    {

    }
}
