/*
 * Runs the character-select screen and hands the chosen character to the game. If the level was
 * already loaded once, Awake skips selection: it hides the selection UI, activates only the saved
 * character and starts play. Otherwise Start snaps the widgets into place, defaults to character 0
 * and writes that choice to SaveMyData and PlayerManagerInGame. Each selection button stores its
 * index, retargets the follow camera, slides the info panel and play button out, then brings them
 * back after half a second. Game_Play closes selection and asks LevelManager to run the level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;


public class PlayerSelectionManager : MonoBehaviour
{

    public static PlayerSelectionManager MyVars;
    public GameObject PlayerSelectionAll;
    public GameObject PlayerSelectionUI;

    public GameObject MyCamera_ALL;
    public GameObject MyCamera_Daniel;
    public GameObject MyCamera_Vicky;

    public GameObject VcamPlayer;
    public GameObject Info_;
    public GameObject PlayButton;

    public GameObject DanielButton;
    public GameObject VickyButton;
    public GameObject PlayerSelectLabel;

    public int MyCurrentPlayer;
    public GameObject[] GamePlayers;
    public GameObject[] GamePlayers_;


    public bool PlayerSelected;
    public PlayerSelectionUI_Infos MyPlayerInfosUI;
    public GameObject MySelectionUI;

    // Use this for initialization
    void Start()
    {
        // On a reload, Awake has already called Game_Play, which sets PlayerSelected to true, so
        // this setup is skipped.
        if (PlayerSelected == false)
        {
            PlayerSelectionAll.SetActive(true);
            PlayerSelectionUI.SetActive(true);
            VcamPlayer.SetActive(false);
            // A 0.01 s tween with snapping on places each widget almost instantly at its on-screen
            // position.
            DanielButton.transform.DOLocalMoveX(-773, 0.01f, true);
            VickyButton.transform.DOLocalMoveX(-773, 0.01f, true);
            PlayerSelectLabel.transform.DOLocalMoveY(450, 0.01f, true);
            Info_.transform.DOLocalMoveX(665, 0.01f, true);
            PlayButton.transform.DOLocalMoveY(-424, 0.01f, true);
            // This disables the button whose handler selects index 0, the default chosen on the
            // next lines.
            DanielButton.GetComponent<Button>().interactable = false;
            MyCurrentPlayer = 0;
            SaveMyData.MyVars.CurentPlayer = MyCurrentPlayer;
            MyPlayerInfosUI.UpdateInfos(MyCurrentPlayer);
            VcamPlayer.GetComponent<Cinemachine.CinemachineVirtualCamera>().Follow = GamePlayers[MyCurrentPlayer].transform;




            // PlayerManagerInGame.MyVars must already be assigned when this runs.
            // PlayerSelectionManager.MyVars is this instance.
            PlayerManagerInGame.MyVars.Player_ = PlayerSelectionManager.MyVars.GamePlayers[PlayerSelectionManager.MyVars.MyCurrentPlayer];

        }
    }




    private void Awake()
    {
        // The static instance is set first because later code reads GamePlayers through it.
        MyVars = this;

        print("LEVEL LOADED ONCE");

        if (SaveMyData.MyVars.LevelLoadedOnce == true)
        {
            print("LEVEL LOADED ONCE");

            PlayerSelectionAll.SetActive(false);
            PlayerSelectionUI.SetActive(false);
            MyCamera_Daniel.SetActive(false);
            MyCamera_Vicky.SetActive(false);
            VcamPlayer.SetActive(true);

            // Any saved value other than 1 falls back to character 0. GamePlayers must hold at
            // least two entries.
            if (SaveMyData.MyVars.CurentPlayer == 1)
            {
                MyCurrentPlayer = 1;
                GamePlayers[0].SetActive(false);
                GamePlayers[1].SetActive(true);
                VcamPlayer.GetComponent<Cinemachine.CinemachineVirtualCamera>().Follow = GamePlayers[MyCurrentPlayer].transform;
                Game_Play();

            }
            else
            {
                MyCurrentPlayer = 0;
                GamePlayers[1].SetActive(false);
                GamePlayers[0].SetActive(true);
                VcamPlayer.GetComponent<Cinemachine.CinemachineVirtualCamera>().Follow = GamePlayers[MyCurrentPlayer].transform;
                Game_Play();
            }
        }


    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Waits 0.5 s, the length of the slide-out tween, before sliding the panel back in.
    /// </summary>
    IEnumerator WaitingTimeForSelected()
    {
        yield return new WaitForSeconds(0.5f);
        ComeBackSelectionUI();
    }

    /// <summary>
    /// Selects character 0. It updates the save data, info panel, follow camera and
    /// PlayerManagerInGame.Player_, and plays selection sound 0.
    /// </summary>
    public void DanielPlayerSelected()
    {
        GoAwaySelectionUI();
        MyCamera_Vicky.SetActive(false);
        MyCamera_Daniel.SetActive(true);
        MyCurrentPlayer = 0;
        SaveMyData.MyVars.CurentPlayer = MyCurrentPlayer;
        MyPlayerInfosUI.UpdateInfos(MyCurrentPlayer);
        VcamPlayer.GetComponent<Cinemachine.CinemachineVirtualCamera>().Follow = GamePlayers[MyCurrentPlayer].transform;
        PlayerManagerInGame.MyVars.Player_ = PlayerSelectionManager.MyVars.GamePlayers[PlayerSelectionManager.MyVars.MyCurrentPlayer];
        AudioClipManager.MyVars.PlayASound(AudioClipManager.MyVars.PlayerSelectionSound[0]);
        StartCoroutine(WaitingTimeForSelected());
    }

    /// <summary>
    /// Does the same as DanielPlayerSelected for index 1, with the cameras swapped and sound 1.
    /// </summary>
    public void VickyPlayerSelected()
    {
        GoAwaySelectionUI();
        MyCamera_Vicky.SetActive(true);
        MyCamera_Daniel.SetActive(false);
        MyCurrentPlayer = 1;
        SaveMyData.MyVars.CurentPlayer = MyCurrentPlayer;
        MyPlayerInfosUI.UpdateInfos(MyCurrentPlayer);
        VcamPlayer.GetComponent<Cinemachine.CinemachineVirtualCamera>().Follow = GamePlayers[MyCurrentPlayer].transform;
        PlayerManagerInGame.MyVars.Player_ = PlayerSelectionManager.MyVars.GamePlayers[PlayerSelectionManager.MyVars.MyCurrentPlayer];
        AudioClipManager.MyVars.PlayASound(AudioClipManager.MyVars.PlayerSelectionSound[1]);
        StartCoroutine(WaitingTimeForSelected());
    }

    /// <summary>
    /// Marking PlayerSelected true here keeps Start from showing the selection again when this runs
    /// during Awake.
    /// </summary>
    public void Game_Play()
    {
        MyCamera_Daniel.SetActive(false);
        MyCamera_Vicky.SetActive(false);
        PlayerSelectionAll.SetActive(false);
        PlayerSelectionUI.SetActive(false);
        PlayerSelected = true;
        LevelManager.MyVars.MyLevelGame();
    }

    /// <summary>
    /// Slides the info panel to x 1258 and the play button to y −676 over 0.5 s.
    /// </summary>
    public void GoAwaySelectionUI()
    {
        Info_.transform.DOLocalMoveX(1258, 0.5f, true);
        PlayButton.transform.DOLocalMoveY(-676, 0.5f, true);
    }

    /// <summary>
    /// Returns both to x 665 and y −424, the same positions Start snaps them to.
    /// </summary>
    public void ComeBackSelectionUI()
    {
        Info_.transform.DOLocalMoveX(665, 0.5f, true);
        PlayButton.transform.DOLocalMoveY(-424, 0.5f, true);
    }

}
