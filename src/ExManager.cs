/*
 * Runs the exercise sequence inside a level. A static instance is set in Awake, and CurrentEx is
 * restored from SaveMyData in OnEnable. Start fills a dictionary that maps each level index to
 * that level's exercise objects, so InitializeProgressBar and the door methods only work after
 * Start. OpenDoor plays a door sequence, then swaps the level world for the current exercise.
 * CloseEx either moves on to the next exercise, saving progress and restoring the visuals for the
 * quality setting, or calls EndLevel after the last exercise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering.PostProcessing;
using System;

public class ExManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; other scripts reach this instance through it, and only the last instance to
    /// wake is kept.
    /// </summary>
    public static ExManager MyVars;
    /// <summary>
    /// Indexed by MenuManager's level; each entry is a parent object that is shown only while an
    /// exercise of that level is open.
    /// </summary>
    public GameObject[] LevelExersices;
    public GameObject[] Ex_Lvl_01;
    public GameObject[] Ex_Lvl_02;
    public GameObject[] Ex_Lvl_03;
    public GameObject[] Ex_Lvl_04;
    public GameObject[] Ex_Lvl_05;
    public GameObject[] Ex_Lvl_06;
    public GameObject[] Ex_Lvl_07;

    public GameObject[] ExTypeUI;
    public GameObject ExGeneralUI;
    public GameObject CanvasGamePlay;
    public GameObject AndroidController;


    //TIMELINES
    public GameObject[] DoorTimelines;



    /// <summary>
    /// Keys 0 to 6 map to Ex_Lvl_01 to Ex_Lvl_07; a lookup before Start has run throws
    /// KeyNotFoundException.
    /// </summary>
    public Dictionary<int,GameObject[]> Exercises = new Dictionary<int, GameObject[]>();
    /// <summary>
    /// Zero-based index of the player's current exercise; CloseEx moves it forward and ResetLevel
    /// sets it back to zero.
    /// </summary>
    public int CurrentEx;
    /// <summary>
    /// Index into CameraTypes that picks the camera shown during an exercise.
    /// </summary>
    public int ExType;
    public GameObject MyEndLevel;
    public GameObject MyCanvasEndLevel;
    public GameObject MyMessageWords;
    public GameObject MyMessageAmmo;

    public bool ExMode;
    public GameObject[] CameraTypes;
    public bool GameLevelComplete;

    public GameObject checkpointContainer;
    public GameObject checkpointBtnPrefab;
    List<GameObject> checkpointBtnsList = new List<GameObject>();
    public List<GameObject> checkPointsTrigers = new List<GameObject>();
    public string[] missionNames;
    public Sprite diamondsSprite;
    public Image progressBar;
    public GameObject skyContainer;
    private void OnEnable()
    {
        // Unity runs OnEnable before Start, so the saved index is in place before the progress bar
        // is built.
        CurrentEx = SaveMyData.MyVars.CurrentEx;
    }

    void Start()
    {
        Resources.UnloadUnusedAssets();
        print("extype stin start" + ExType);

        Exercises.Add(0, Ex_Lvl_01);
        Exercises.Add(1, Ex_Lvl_02);
        Exercises.Add(2, Ex_Lvl_03);
        Exercises.Add(3, Ex_Lvl_04);
        Exercises.Add(4, Ex_Lvl_05);
        Exercises.Add(5, Ex_Lvl_06);
        Exercises.Add(6, Ex_Lvl_07);
    }

    private void Awake()
    {
        MyVars = this;
    }
    /// <summary>
    /// Adds one checkpoint button per exercise and names each one from missionNames at the same
    /// index, so missionNames needs at least that many entries. Exercises before CurrentEx also get
    /// their saved score.
    /// </summary>
    public void InitializeProgressBar()
    {
        float btnSize = 0f;
        for (int i = 0; i < Exercises[MenuManager.MyVars.MyLevel].Length; i++)
        {
            checkpointBtnsList.Add(Instantiate(checkpointBtnPrefab, checkpointContainer.transform));
            checkpointBtnsList[i].GetComponent<CheckPointBtn>().misionName.text = missionNames[i];
            // Adds up the cell widths so the width left over in the container can be shared out as
            // spacing below.
            btnSize += checkpointContainer.GetComponent<GridLayoutGroup>().cellSize.x;

            if (i < CurrentEx)
            {
                UpdateExScore(i);
            }
        }

        // Shares the leftover width among the n-1 gaps between buttons. For example, a 1000-wide
        // container with 5 cells of 100 gives (1000-500)/4 = 125.
        float spacing = (checkpointContainer.GetComponent<RectTransform>().rect.width - btnSize)/(Exercises[MenuManager.MyVars.MyLevel].Length - 1);
        checkpointContainer.GetComponent<GridLayoutGroup>().spacing = new Vector2(spacing, checkpointContainer.GetComponent<GridLayoutGroup>().spacing.y);

        // Only the current checkpoint becomes clickable; UpdateExScore turns off the earlier ones.
        checkpointBtnsList[CurrentEx].GetComponent<Button>().interactable = true;
        // Button positions are only final after the layout pass, so the fill is read at the end of
        // the frame.
        StartCoroutine(UpdateProgressBar());
    }
    public void OpenDoor() 
    {
        StartCoroutine("OpenExDoor");

    }
   
    /// <summary>
    /// Plays the door timeline and the cave sound for 3 seconds. Then it hides the gameplay canvas
    /// and the level world, and shows the exercise camera, the level's exercise parent, the current
    /// exercise and the exercise UI, with fog, the first quality object and post-processing turned
    /// off.
    /// </summary>
    IEnumerator OpenExDoor()
    {

        print("OPEN EX DOOR" + ExType);
        PlayerManagerInGame.MyVars.PlayerPrepareToEnterDoor();
        AudioClipManager.MyVars.FadeOutBgMusic();
        DoorTimelines[0].SetActive(true);
        AudioClipManager.MyVars.PlayASound(AudioClipManager.MyVars.MyEnterCaveSound);
        yield return new WaitForSeconds(3);
        DoorTimelines[0].SetActive(false);
        CanvasGamePlay.SetActive(false);
        CameraTypes[ExType].SetActive(true);
        LevelManager.MyVars.MyLvls.SetActive(false);
        LevelExersices[MenuManager.MyVars.MyLevel].SetActive(true);
        Exercises[MenuManager.MyVars.MyLevel][CurrentEx].SetActive(true);
        ExGeneralUI.SetActive(true);
        RenderSettings.fog = false;
        SettingsManager.MyVars.EffeQualityObjects[0].SetActive(false);
        SettingsManager.MyVars.MyMainCamera.GetComponent<PostProcessLayer>().enabled = false;
        SettingsManager.MyVars.MyMainCamera.GetComponent<PostProcessVolume>().enabled = false;
        ExMode = true;
        skyContainer.SetActive(false);
        // Sets the first material of the player's first Renderer, inactive ones included, to
        // white.
        PlayerManagerInGame.MyVars.Player_.GetComponentInChildren<Renderer>(true).materials[0].color = Color.white;
    }
    IEnumerator UpdateProgressBar()
    {
        yield return new WaitForEndOfFrame();
        // Fill is (|button x| - bar x) / bar width. For example, a button at x=-300 with the bar
        // at x=-500 and 1000 wide gives (300+500)/1000 = 0.8.
        progressBar.fillAmount = (Mathf.Abs(checkpointBtnsList[CurrentEx].transform.localPosition.x) - progressBar.transform.localPosition.x) / progressBar.GetComponent<RectTransform>().rect.width;
    }

    /// <summary>
    /// Locks a finished checkpoint and shows "score/total" from the saved arrays, indexed by level
    /// and then by exercise.
    /// </summary>
    void UpdateExScore(int index)
    {
        checkpointBtnsList[index].GetComponent<Button>().interactable = false;
        checkpointBtnsList[index].GetComponent<CheckPointBtn>().score.text = (SaveMyData.MyVars.MyScoreAnaLvl[MenuManager.MyVars.MyLevel][index]).ToString() + "/" + SaveMyData.MyVars.MyTotalAnaLvl[MenuManager.MyVars.MyLevel][index].ToString();
        SpriteState spriteState = checkpointBtnsList[index].GetComponent<Button>().spriteState;
        checkpointBtnsList[index].GetComponent<Button>().spriteState = spriteState;

    }

    /// <summary>
    /// Reports the exit zone for the current exercise first, then either returns the player to the
    /// level or finishes it.
    /// </summary>
    public void CloseEx()
    {
        AudioClipManager.MyVars.PlayASound(AudioClipManager.MyVars.UIclick_);
        GameObject.FindGameObjectWithTag("AudioAll").GetComponent<DestroyAudio>().CallKillAudio(); 
        ExZoneTriggerOut.MyVars.CurrentExZone = MyVars.CurrentEx;
        LevelCheckExZoneCheck.MyVars.ExOutZoneCheck(MenuManager.MyVars.MyLevel, MyVars.CurrentEx);

        MyMessageAmmo.SetActive(false);
        MyMessageWords.SetActive(false);

        // With 5 exercises, indices 0 to 3 move on and index 4 ends the level.
        if (CurrentEx < Exercises[MenuManager.MyVars.MyLevel].Length - 1)
        {
            ExMode = false;
            LevelExersices[MenuManager.MyVars.MyLevel].SetActive(false);
            Exercises[MenuManager.MyVars.MyLevel][CurrentEx].SetActive(false);
            CameraTypes[ExType].SetActive(false);
            LevelManager.MyVars.MyLvls.SetActive(true);

        

            // The score has to be written for the finished index before CurrentEx moves on.
            UpdateExScore(CurrentEx);
            CurrentEx = CurrentEx + 1;

            checkpointBtnsList[CurrentEx].GetComponent<Button>().interactable = true;
            StartCoroutine(UpdateProgressBar());
           
            SaveMyData.MyVars.CurrentEx = CurrentEx;
            SaveMyData.MyVars.MySaveAmmo = PlayerCollectablesInventory.MyVars.AmmoCollectable;
            CanvasGamePlay.SetActive(true);
            ExGeneralUI.SetActive(false);
            skyContainer.SetActive(true);
            AudioClipManager.MyVars.FadeInBgMusic();
            // QualityInt 2 turns on fog, the effect object and post-processing. A value of 1 turns
            // on fog and the effect object without post-processing, and any other value turns all
            // of them off.
            if (SettingsManager.QualityInt == 2)
            {

                RenderSettings.fog = true;
                SettingsManager.MyVars.EffeQualityObjects[0].SetActive(true);
                SettingsManager.MyVars.MyMainCamera.GetComponent<PostProcessLayer>().enabled = true;
                SettingsManager.MyVars.MyMainCamera.GetComponent<PostProcessVolume>().enabled = true;

            }
            else if (SettingsManager.QualityInt == 1)
            {
                RenderSettings.fog = true;
                SettingsManager.MyVars.EffeQualityObjects[0].SetActive(true);
                SettingsManager.MyVars.MyMainCamera.GetComponent<PostProcessLayer>().enabled = false;
                SettingsManager.MyVars.MyMainCamera.GetComponent<PostProcessVolume>().enabled = false;
            }
            else
            {
                RenderSettings.fog = false;
                SettingsManager.MyVars.EffeQualityObjects[0].SetActive(false);
                SettingsManager.MyVars.MyMainCamera.GetComponent<PostProcessLayer>().enabled = false;
                SettingsManager.MyVars.MyMainCamera.GetComponent<PostProcessVolume>().enabled = false;
            }
            PlayerCollectablesInventory.MyVars.UpdateUIAmmo(SaveMyData.MyVars.MySaveAmmo);
            PlayerManagerInGame.MyVars.ReadyToOutAndContinue();

            // Saves the coin count from the character inventory so progress carries over.
            SaveMyData.MyVars.Coins = PlayerManagerInGame.MyVars.Player_.GetComponent<Platformer.CharacterInventory>().Count("coin"); 
        }
        else
        {
            AudioClipManager.MyVars.BgmusicAudioSource.clip = AudioClipManager.MyVars.Outro;
            AudioClipManager.MyVars.FadeInBgMusic();
            EndLevel();
            print("END");
        }
    }

    /// <summary>
    /// Zeroes the saved ammo and coins and shows the end-level objects. Fog and the effect object
    /// come back only when QualityInt is above 1, and post-processing is left as it is.
    /// </summary>
    public void EndLevel()
    {
        MyVars.ExMode = false;
        SaveMyData.MyVars.MySaveAmmo = 0;
        SaveMyData.MyVars.Coins = 0;
        GameLevelComplete = true;
        CanvasGamePlay.SetActive(false);
        ExGeneralUI.SetActive(false);  
        MyEndLevel.SetActive(true);
        MyCanvasEndLevel.SetActive(true);
        LevelManager.MyVars.MyLvls.SetActive(false);
        LevelExersices[MenuManager.MyVars.MyLevel].SetActive(false);
        CameraTypes[ExType].SetActive(false);
        if (SettingsManager.QualityInt > 1)
        {
            RenderSettings.fog = true;
            SettingsManager.MyVars.EffeQualityObjects[0].SetActive(true);
        }
        else
        {
            RenderSettings.fog = false;
            SettingsManager.MyVars.EffeQualityObjects[0].SetActive(false);
        }
    }

    public void ResetLevel()
    {
        // Changes only this field; the index saved in SaveMyData stays as it is.
        CurrentEx = 0;
    }
}
