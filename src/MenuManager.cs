/*
 * Drives the world-map menu: it picks the current level, unlocks level buttons, moves a zeppelin
 * between level points and loads the chosen level. OnEnable either derives MyLevel from the loaded
 * lesson bundle path on first entry or restores it from SaveMyData. MySaveUpdateValuesFromMenu
 * then marks earlier levels completed, and a second later CheckLevelStatus enables their buttons.
 * Travel changes MyLevel with a DOTween move, and GotoLevel resets run state and loads that level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    public static MenuManager MyVars;
    public MenuToolTip MenuToolTipS;
    public AudioSource MyMapSound;
    public AudioSource MyBtnSoundAudio;
    public AudioClip MySoundGo;
    public GameObject ToolTipContainer;
    public GameObject[] AnimContainer;
    public Sprite[] MyImgSlotForTheme, MyImgSlotForFlag, MyImgSlotForStatus;
    public Image ForStatus, ForFlag, ForTheme;
    public Text ForInfo, ForLevel;
    private string[] MyTextInfo = { "NORTH AMERICA", "SOUTH AMERICA", "EUROPE", "AFRICA", "ASIA", "AUSTRALIA", "ANTARCTICA" };

    public string[] arguments;
    Dictionary<string, int> dict = new Dictionary<string, int>();


    public void PlayASoundBtn()
    {
        MyBtnSoundAudio.Play();
    }

    public void CalculateCurrentInfo(int k, int statusLvl)
    {
        // k arrives zero-based. After the increment it is the shown level number, and k - 1
        // indexes names and theme sprites, e.g. 0 gives "Level 1" with NORTH AMERICA.
        k++;
        ForLevel.text = "Level " + k.ToString();
        ForInfo.text = MyTextInfo[k - 1];
        ForTheme.sprite = MyImgSlotForTheme[k - 1];
        ForStatus.sprite = MyImgSlotForStatus[statusLvl];
    }

    void SetupAppsDictionary()
    {
        dict.Clear();
        // Six lesson paths map to levels 0 to 5. OnEnable's lookup throws KeyNotFoundException for
        // any other bundle path.
        dict.Add("Lesson6/lesson6", 0);
        dict.Add("Lesson12/lesson12", 1);
        dict.Add("Lesson18/lesson18", 2);
        dict.Add("Lesson24/lesson24", 3);
        dict.Add("Lesson30/lesson30", 4);
        dict.Add("Lesson36/lesson36", 5);
    }

    void Start() { }


    void OnEnable()
    {
        SetupAppsDictionary();

        if (SaveMyData.MyVars.MenuLoadedOnce == false)
        {
            // LoadingScene sets MenuLoadedOnce to true, so later menu visits use the level saved
            // by LevelManager instead of the lesson path.
            MyLevel = dict[lib.AssetBundleLoader.Instance.LessonBundlePath];
            SaveMyData.MyVars.MyLeveLSave = MyLevel;
        }
        else
        {
            MyLevel = SaveMyData.MyVars.MyLeveLSave;
        }


        StartCoroutine("MySaveUpdateValuesFromMenu");

    }

    IEnumerator CheckLevelStatus()
    {
        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < MyNavButtons.Length; i++)
        {
            if (SaveMyData.MyVars.LevelsCompleted[i])
            {
                MyNavButtons[i].GetComponent<Button>().interactable = true;
            }
        }

        yield return new WaitForSeconds(0.01f);

        CanvasFadeIn.SetActive(false);
        print("current level" + MyLevel);

        // The current level's button is enabled even before that level is completed.
        MyNavButtons[MyLevel].GetComponent<Button>().interactable = true;

    }

    [HideInInspector]
    public bool[] LevelsCompleted = new bool[7];
    public int MyLevel;
    public GameObject MyZeppelin, MyMap3D;
    public GameObject[] MyNavButtons;
    public Sprite MySolvedButton;

    void Awake()
    {
        arguments = Environment.GetCommandLineArgs();
        MyVars = this;
    }

    IEnumerator MySaveUpdateValuesFromMenu()
    {
        // Every level below MyLevel counts as completed, e.g. MyLevel 3 marks levels 0, 1 and 2.
        for (int i = 0; i < MyLevel; i++)
        {
            SaveMyData.MyVars.LevelsCompleted[i] = true;
        }
        yield return new WaitForSeconds(1f);
        StartCoroutine(CheckLevelStatus());
    }





    void Update()
    {

    }
    public void CurrentLevelCalculator()
    {
    }

    public void GotoLevel()
    {
        SaveMyData.MyVars.LevelLoadedOnce = false;
        SaveMyData.MyVars.CurentPlayer = -1;
        SaveMyData.MyVars.CurrentEx = 0;
        MyMapSound.Stop();
        MyMapSound.clip = MySoundGo;
        MyMapSound.loop = false;
        MyMapSound.Play();
        StartCoroutine(LoadingScene());
        LoadingScene();
    }


    public GameObject MainButton, CanvasFadeIn, CanvasLoading, loadingSlider, LoadingText;
    AsyncOperation asyncLoadg;
    public IEnumerator LoadingScene()
    {
        CanvasLoading.SetActive(true);
        MyMap3D.SetActive(false);
        SaveMyData.MyVars.MenuLoadedOnce = true;
        yield return new WaitForSeconds(2f);
        lib.AssetBundleLoader.Instance.loadScene(MyLevel.ToString(), "Game/techapps", true);
    }

    public bool canTravel = true;
    public void ActivateBtns()
    {
        canTravel = true;
    }
    /// <summary>
    /// Only one tap per activation: canTravel goes false after any tap, and only ActivateBtns sets
    /// it back.
    /// </summary>
    public void Travel(int CurrentShipPos)
    {
        if (canTravel == true)
        {
            if (MyLevel != CurrentShipPos)
            {
                MyVars.PlayASoundBtn();

                // The move lasts 2 seconds plus the number of levels crossed, e.g. going from
                // level 1 to level 4 takes 5 seconds.
                int sub = MyLevel - CurrentShipPos;
                if (sub < 0)
                {
                    sub *= -1;
                }
                MainButton.GetComponent<Button>().interactable = false;
                // Re-enables the button of the level being left and disables the destination's
                // button, so the current level cannot be tapped.
                MyNavButtons[MyLevel].GetComponent<Button>().enabled = true;

                MyLevel = CurrentShipPos;

                MyNavButtons[MyLevel].GetComponent<Button>().enabled = false;
                MyZeppelin.transform.LookAt(MyZeppelinScript.MyLevelPoints[CurrentShipPos].transform);

                MyPathTween = MyZeppelin.transform.DOMove(MyZeppelinScript.MyLevelPoints[CurrentShipPos].transform.localPosition, 2 + sub, false);
                MyPathTween.Play();

                MenuToolTip.MyVars.ToolTipUpdate();
                MyVars.ToolTipContainer.SetActive(true);
            }
            else
            {
                // Tapping the current level's own point re-enables the main button instead of
                // moving.
                MainButton.GetComponent<Button>().interactable = true;
            }
            canTravel = false;
        }
    }
    public DoTweenCustom MyZeppelinScript;
    public Tween MyPathTween;







}
