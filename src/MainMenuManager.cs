/*
 * Drives the main menu: it counts how many units the server offers, shows the selected unit's
 * chapter titles, image and description, and loads a scene behind a progress bar.
 * CheckAvailableUnits sends HEAD requests for each unit's first chapter archive when online, or
 * reuses the count saved in PlayerPrefs when offline, then starts LetsOpen, which steps a slider
 * before revealing the menu and calling UpdateUnit(0). UpdateUnit selects a unit and calls
 * UpdateChapter, which starts UpdateScriptable to copy saved download flags into the MenuScriptObj
 * assets and enable the travel button only for a downloaded chapter. The static unit, chapter and
 * track indexes are read by the video panel, subtitle and teleport scripts.
 */
using System.Collections;
using System;
using System.Net;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;
using DigitalRuby.LowPolyWater;

using UnityEngine.XR;

public class MainMenuManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other scripts can reach the menu through MainMenuManager.MyVars; if several
    /// instances wake, the last one is kept.
    /// </summary>
    public static MainMenuManager MyVars;
    public MenuScriptObj[] MyMenuInfos;

    /// <summary>
    /// Static selection shared across scenes; the video panel's OnBackToMenu sets all three back to
    /// 0.
    /// </summary>
    public static int CurrentUnit;
    public static int CurrentChapter;
    public static int CurrentTrack;

    public Text InfoDescription;
    public Text InfoUnit;
    public Text InfoChapter;

    public Image MyChapterImage;


    public Button[] MyTourBtnsText;

    public AsyncOperation asyncLoadg;

    public GameObject myLoadingSlider;
    public GameObject myLoadingText;

    public GameObject[] MyUnitsBtns;
    public GameObject myInfoTextDebug;
    public static bool MainLoaded = false;
    public GameObject myLoadingWebRequest;
    public GameObject menuCanvas;





    // Start is called before the first frame update
    void Start()
    {



        // Shows unit 0 straight away, which reads DownloadManager_.MyVars, so that instance must
        // already be set when Start runs.
        UpdateUnit(0);
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // A scale of 2 renders each eye texture at twice the default resolution.
        UnityEngine.XR.XRSettings.eyeTextureResolutionScale = 2.0f; // This doesnt work in the unity editor (oniy on phone);

    }

    // Update is called once per frame
    void Update()
    {
        

    }

    private void Awake()
    {
        MyVars = this;
    }
    public bool responseCheck;
    public GameObject popUpNoInternet;

    /// <summary>
    /// Returns true when a HEAD request gets any response within timeOutMs, so the archive body is
    /// never downloaded; any exception that GetResponse throws, such as a timeout or an error
    /// status, gives false.
    /// </summary>
    public bool IsUrlExist(string url, int timeOutMs = 2000)
    {
        var req = WebRequest.Create(url);
        req.Method = "HEAD";
        req.Timeout = timeOutMs;
        print("enter web url check");
        try
        {
            using (req.GetResponse())
                return true;
        }
        catch 
        {
            return false;
        }
    }
    
    
    public  void CheckAvailableUnits()
    {
       

        // Reset before counting so that repeated calls do not add to an earlier total.
        DownloadManager_.MyVars.TotalUnits = 0;
        if (lib.ConnectionHandler.GetConnectionStatus())
        {
            print("YES internet connection");
            // Checks units 0 to 5; for example, if archives exist for units 0, 1 and 2, TotalUnits
            // ends at 3, and UpdateUnit later enables buttons 0 to TotalUnits-1.
            for (int i = 0; i < 6; i++)
            {

                if (IsUrlExist(DownloadManager_.MyVars.webURL + "/Unit" + (i) + "Chapter_" + (0) + ".zip"))
                {
                    print("i :" + i + IsUrlExist(DownloadManager_.MyVars.webURL + "/Unit" + (i) + "Chapter_" + (0) + ".zip").ToString());

                    DownloadManager_.MyVars.TotalUnits++;
                }
                else
                {
                    print("i :" + i + IsUrlExist(DownloadManager_.MyVars.webURL + "/Unit" + (i) + "Chapter_" + (0) + ".zip").ToString());

                }

                print ("islider value" + i + myLoadingWebRequest.GetComponent<Slider>().value);
              

            }
            print("came here after finished web check");
            // Saved so that a later offline launch can reuse the count without probing.
            PlayerPrefs.SetInt("totalUnits", DownloadManager_.MyVars.TotalUnits);

            StartCoroutine("LetsOpen");
            
        }
        else
        {
            print ("no internet connection");
            // GetInt returns 0 for a missing key, so 0 means no count was ever saved (or none was
            // found), and the no-internet popup is shown instead of the menu.
            if(PlayerPrefs.GetInt("totalUnits") != 0)
            {
                DownloadManager_.MyVars.TotalUnits = PlayerPrefs.GetInt("totalUnits");
                StartCoroutine("LetsOpen");
            }
            else
            {
                popUpNoInternet.SetActive(true);
                print("first time connect to download a unit first");
            }
        }

        
    }


    /// <summary>
    /// Adds 1 to the slider every 0.1 s until it reaches 5, which takes about half a second from 0,
    /// then swaps the loading object for the menu canvas.
    /// </summary>
    IEnumerator LetsOpen()
    {
        while(myLoadingWebRequest.GetComponent<Slider>().value < 5)
        {
            myLoadingWebRequest.GetComponent<Slider>().value += 1;
            print("while loop" + myLoadingWebRequest.GetComponent<Slider>().value);
            yield return new WaitForSeconds(0.1f);
        }

        myLoadingWebRequest.SetActive(false);
        menuCanvas.SetActive(true);

        UpdateUnit(0);
    }

    /// <summary>
    /// Resets the chapter to 0 and fills the three chapter buttons from TitleChapter, so each
    /// MenuScriptObj needs at least three titles, and MyUnitsBtns needs at least TotalUnits
    /// entries.
    /// </summary>
    public void UpdateUnit(int UnitValue)
    {
        CurrentUnit = UnitValue;
        print("updated unit value"+DownloadManager_.MyVars.TotalUnits);

        CurrentChapter = 0;
        MyChapterImage.sprite = MyMenuInfos[CurrentUnit].SpriteImgs[CurrentChapter];

        //update our units Ui
        for (int i = 0; i < 3; i++)
        {
            MyTourBtnsText[i].GetComponentInChildren<Text>().text = MyMenuInfos[CurrentUnit].TitleChapter[i];
        }

        for (int i = 0; i < DownloadManager_.MyVars.TotalUnits; i++)
        {
            MyUnitsBtns[i].SetActive(true);
            MyUnitsBtns[i].GetComponent<Button>().interactable = true;

        }


        // Disabling the current unit's button marks it as the selected one, while the other
        // available units stay clickable.
        MyUnitsBtns[CurrentUnit].GetComponent<Button>().interactable = false;

        // The travel button stays off until UpdateScriptable confirms that the chapter is
        // downloaded.
        DownloadManager_.MyVars.TravelBtn.GetComponent<Button>().interactable = false; // desable traveling button 
        UpdateChapter(0); //update 1st Chapter
    }

    /// <summary>
    /// ChapterValue indexes the three tour buttons, so it must be 0 to 2; the labels are 1-based,
    /// so unit index 0 shows "Unit 1".
    /// </summary>
    public void UpdateChapter(int ChapterValue)
    {
        CurrentChapter = ChapterValue;

        for (int i = 0; i < 3; i++)
        {
             MyTourBtnsText[i].interactable = true;
        }

        MyTourBtnsText[ChapterValue].interactable = false;

            InfoDescription.text = MyMenuInfos[CurrentUnit].TitleTours[CurrentChapter];
            InfoUnit.text = "Unit " + (1 + CurrentUnit).ToString();
            InfoChapter.text = "Tour " + (1 + CurrentChapter).ToString();
            MyChapterImage.sprite = MyMenuInfos[CurrentUnit].SpriteImgs[CurrentChapter];

        StartCoroutine("UpdateScriptable");
        

    }


    /// <summary>
    /// Loads the PlayerPrefsX flags "Unit{i}" and "Unit{i}Chapter_{j}" into each available unit's
    /// asset; each yield of a bool waits one frame, so two units take 8 frames before the travel
    /// button is set from the current chapter's flag.
    /// </summary>
    IEnumerator UpdateScriptable()
    {
        for (int i = 0; i < DownloadManager_.MyVars.TotalUnits; i++)
        {


            yield return MyVars.MyMenuInfos[i].UnitDownloaded = PlayerPrefsX.GetBool("Unit" + i);
            
            for (int j = 0; j < 3; j++)
            {
                print("enter yield" + j);
                yield return MyVars.MyMenuInfos[i].Chapter[j] = PlayerPrefsX.GetBool("Unit" + i + "Chapter_" + j);
            }

        }

        DownloadManager_.MyVars.CheckDownAndDeleteBtnChapter();

        if (MyVars.MyMenuInfos[CurrentUnit].Chapter[CurrentChapter])
        {
            DownloadManager_.MyVars.TravelBtn.GetComponent<Button>().interactable = true;
        }
        else
        {
            DownloadManager_.MyVars.TravelBtn.GetComponent<Button>().interactable = false;
        }


    }

    /// <summary>
    /// TT is 0, so XR is switched off and the coroutine yields false once, which waits one frame.
    /// </summary>
    public IEnumerator XRDisable()
    {
        int TT = 0;
        UnityEngine.XR.XRSettings.enabled = (TT == 0 ? false : true);

        yield return (TT == 0 ? false : true);
    }




    public void UpdateSceneTravel(string sceneName)
    {
       
        
        // Starting the coroutine by name passes sceneName as its single argument.
        StartCoroutine("LoadingScene", sceneName); // open unity scenes



    }

    /// <summary>
    /// With activation held back, progress stops at 0.9, so at that point the bar jumps to 100% and
    /// activation is allowed; isDone turns true only after that, and the loop ends. At a progress
    /// of 0.45 the text reads "Loading...45%".
    /// </summary>
    public IEnumerator LoadingScene(string MySceneName)
    {
        myLoadingSlider.SetActive(true);

        asyncLoadg = SceneManager.LoadSceneAsync(MySceneName, LoadSceneMode.Single);

        asyncLoadg.allowSceneActivation = false;

        while (!asyncLoadg.isDone)
        {
            myLoadingSlider.GetComponentInChildren<Slider>().value = asyncLoadg.progress;
            myLoadingText.GetComponent<Text>().text = "Loading..." + Math.Round(asyncLoadg.progress * 100) + "%";
            if (asyncLoadg.progress >= 0.9f)
            {
                myLoadingText.GetComponent<Text>().text = "Loading... 100%";
                myLoadingSlider.GetComponentInChildren<Slider>().value = 1;
                asyncLoadg.allowSceneActivation = true;
            }
            yield return null;
        }

    }

}
