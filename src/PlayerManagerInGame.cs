/*
 * Holds the in-game player character and moves it between numbered save positions. Awake publishes
 * the instance through the static MyVars so other scripts can reach it. The character is always
 * taken from PlayerSelectionManager.GamePlayers at the index SaveMyData.CurentPlayer. It is placed
 * at the MySavePos entry indexed by Platformer.ResetOnDeath.CurPosDead. Entering a door hides the
 * character and its camera; leaving moves the save index on while exercises remain for the current
 * level, then respawns the character there.
 */
using UnityEngine;



public class PlayerManagerInGame : MonoBehaviour
{

    public static PlayerManagerInGame MyVars;
    public GameObject Player_;
    public GameObject MyCameraPlayer;
    public GameObject MyCameraEx;
    public GameObject[] MySavePos;
    public Vector3 MyCurrentPosOfPlayer;
    public bool IsImmune;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// On a reload this needs PlayerSelectionManager.MyVars and SaveMyData.MyVars to be assigned
    /// before it runs, because it reads the selected character from them.
    /// </summary>
    private void Awake()
    {
        MyVars = this;
        if (SaveMyData.MyVars.LevelLoadedOnce == true)
        {
            Player_ = PlayerSelectionManager.MyVars.GamePlayers[SaveMyData.MyVars.CurentPlayer];
            MyVars.ReloadDeathPos();
            print("SAVED PLAYER");
        }
    }

    public void PlayerPrepareToEnterDoor()
    {
        MyCameraPlayer.SetActive(false);
        // The local position is recorded before the object is deactivated.
        MyCurrentPosOfPlayer = Player_.transform.localPosition;
        Player_.SetActive(false);

    }

    public void ReadyToOutAndContinue()
    {
        MyCameraPlayer.SetActive(true);
        Player_.transform.rotation = Quaternion.Euler(0, 0, 0);

        // This caps the save index at the last exercise index of the current level. With 5
        // exercises, CurPosDead steps 0→1→…→4 and then stays at 4, so MySavePos needs at least
        // that many entries.
        if(Platformer.ResetOnDeath.CurPosDead < (ExManager.MyVars.Exercises[MenuManager.MyVars.MyLevel].Length) - 1)
        {
            Platformer.ResetOnDeath.CurPosDead += 1;
            print("reset on death to position einai gia save:+" + Platformer.ResetOnDeath.CurPosDead);
        }

        // The character is fetched again so the respawn follows the current selection.
        Player_ = PlayerSelectionManager.MyVars.GamePlayers[SaveMyData.MyVars.CurentPlayer];
        Player_.transform.localPosition = MySavePos[Platformer.ResetOnDeath.CurPosDead].transform.localPosition;

        Player_.SetActive(true);
    }

    /// <summary>
    /// Spawns the selected character at the current save position. It also points the Cinemachine
    /// camera at it, shows the gameplay canvas, and on mobile shows the on-screen controller.
    /// </summary>
    public void StartPositionPlayer()
    {
        Player_ = PlayerSelectionManager.MyVars.GamePlayers[SaveMyData.MyVars.CurentPlayer];
        Player_.SetActive(true);
        Player_.transform.localPosition = MySavePos[Platformer.ResetOnDeath.CurPosDead].transform.localPosition;
        Player_.transform.rotation = Quaternion.Euler(0, 0, 0);
        MyCameraPlayer.SetActive(true);
        MyCameraPlayer.GetComponent<Cinemachine.CinemachineVirtualCamera>().Follow = Player_.transform;
        ExManager.MyVars.CanvasGamePlay.SetActive(true);
        if (Application.isMobilePlatform)
        {
            ExManager.MyVars.AndroidController.SetActive(true);
        }

        print("called reloaded?" + Platformer.ResetOnDeath.CurPosDead);
    }


    /// <summary>
    /// Unlike StartPositionPlayer, this neither reselects nor activates the character, so Player_
    /// must already be set.
    /// </summary>
    public void ReloadDeathPos()
    {
        Player_.transform.localPosition = MySavePos[Platformer.ResetOnDeath.CurPosDead].transform.localPosition;
        ExManager.MyVars.CanvasGamePlay.SetActive(true);
        if (Application.isMobilePlatform)
        {
            ExManager.MyVars.AndroidController.SetActive(true);
        }

        print("EDO DEN MPEIKES?");
    }
    
}
