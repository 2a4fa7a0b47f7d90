/*
 * Drives the start screen. ModeSelection shows the chosen selection player, stores the choice in
 * the save data and locks its button. The start button plays a ball transition and, after one
 * second, switches canvases, players and cameras to gameplay. Start looks up MainManager before it
 * locks the first button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StartManager : MonoBehaviour
{
    public Button startBtn;

    public GameObject Ball;

    public GameObject[] playerSelectionBtns;

    MainManager mainManager;

    public int ModePlayerValue;
    void Start()
    {
        mainManager = GetComponentInParent<MainManager>();

        startBtn.onClick.AddListener(StartBtnClick);

        DeactivateSelectedPlayerBtn();
    }

    void StartBtnClick()
    {
        StartCoroutine(StartBtnClickCoroutine());
    }

    IEnumerator StartBtnClickCoroutine()
    {
        Ball.GetComponent<Animator>().Play("Ball_Transition");

        yield return new WaitForSeconds(1f);

        mainManager.CanvasStart.SetActive(false);

        mainManager.CanvasGamePlay.SetActive(true);
        mainManager.GetComponentInChildren<GamePlayManager>().FadeInPanels();

        foreach (GameObject selectionPlayer in mainManager.SelectionPlayers)
        {
            selectionPlayer.SetActive(false);
        }

        for (int i = 0; i < mainManager.GamePlayPlayers.Length; i++)
        {
            // Only the gameplay player whose index matches the saved selection stays active.
            mainManager.GamePlayPlayers[i].SetActive(i == mainManager.Save.playerSelected);
        }

        mainManager.StartSceneCamera.SetActive(false);

        mainManager.GamePlaySceneCamera.SetActive(true);

        mainManager.Save.gamePlayState = true;
        // The first start counts as one attempt; later attempts are counted when the results panel
        // restarts.
        if (mainManager.Save.firstPlay)
        {

            mainManager.activityData.attempts++;
            mainManager.Save.firstPlay = false;
        }


    }

    void DeactivateSelectedPlayerBtn()
    {
        for (int i = 0; i < playerSelectionBtns.Length; i++)
        {
            // Every button except the selected one stays clickable, so with selection 1 of three,
            // buttons 0 and 2 are enabled.
            playerSelectionBtns[i].GetComponent<Button>().interactable = i != mainManager.Save.playerSelected;
        }
    }
    public  void ModeSelection(int k)
    {
        for(int i =0; i < mainManager.SelectionPlayers.Length; i++)
        {
            mainManager.SelectionPlayers[i].SetActive(i == k);
        }

        ModePlayerValue = k;

        mainManager.Save.playerSelected = k;

        DeactivateSelectedPlayerBtn();
    }
}
