/*
 * Runs the in-video control panel: a click or a tap opens it, which pauses the video and all
 * audio, labels the chapter buttons from the current unit's MenuScriptObj, and offers track
 * changes, a subtitle toggle and a return to the menu. Hiding the panel resumes playback and
 * restarts the narration either at once or after the time left until the track's waitTime. Update
 * sends input to MouseDown, from a mouse click off-phone or, on a phone, from a touch whose move
 * counter stays under 50. canOpenPanel blocks reopening for half a second after a hide, and
 * CanFollow tells SubManager whether subtitles may advance.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.XR;


using UnityEngine.EventSystems;
using TMPro;

public class MobileVideoPanelController : MonoBehaviour
{

    public static MobileVideoPanelController MyVars;

    public MenuScriptObj[] MyMenuInfosLocal;

    public GameObject videoPlayerPanel;
    public GameObject videoParent;
    public GameObject[] chapterBtns;//big btn onprees set tracks
    public Image[] MyChapterImgs;
    public Text[] MyChapterText;
    public UMP.UniversalMediaPlayer MyVideoPlayer;
    public Slider MyVideoTrackDuration;
    public Text DurationText;
    public Text CurrentUnitText;
    public Text CurrentTour;
    public Sprite MySubOff, MySubOn;
    public Image MyToggleImage;
    public Button MySubToogle;
    public AsyncOperation asyncLoadg;
    public GameObject nextTrack, prevTrack;
    public bool ManualHide;
    public GameObject canvasTransition;

    private void Start()
    {



    }

    /// <summary>
    /// totalTracks is the last valid track index; for example, with 3, track 3 disables Next, track
    /// 0 disables Prev, and tracks 1 and 2 enable both. With 0, the first branch wins, so Next is
    /// off and Prev is on even at track 0.
    /// </summary>
    public void ShowPanel()
    {
        totalTracks = MyVars.MyMenuInfosLocal[MainMenuManager.CurrentUnit].totalTracksAnaChapter[MainMenuManager.CurrentChapter];
        print("MainMenuManager.currentTrackQ" + MainMenuManager.CurrentTrack);
        // Cancels pending Invoke calls on both objects, so that a delayed StartAudioFromDelay or
        // RenableCanOpenPanel from an earlier hide cannot fire while the panel is open.
        VideoManager.MyVars.CancelInvoke();
        CancelInvoke();


        // CanFollow false keeps SubManager from moving to the next subtitle line while playback is
        // paused.
        CanFollow = false;
        ManualHide = false;
        canvasTransition.SetActive(false);

        AudioManager.MyVars.MySelectSoundPlay();
        if (MainMenuManager.CurrentTrack == totalTracks)
        {
            nextTrack.GetComponent<Button>().interactable = false;
            prevTrack.GetComponent<Button>().interactable = true;

        }
        else if (MainMenuManager.CurrentTrack == 0)
        {
            nextTrack.GetComponent<Button>().interactable = true;
            prevTrack.GetComponent<Button>().interactable = false;
        }
        else
        {
            nextTrack.GetComponent<Button>().interactable = true;
            prevTrack.GetComponent<Button>().interactable = true;
        }


        CurrentTour.text = MyMenuInfosLocal[MainMenuManager.CurrentUnit].TitleChapter[MainMenuManager.CurrentChapter];
        CurrentUnitText.text = "Unit " + (MainMenuManager.CurrentUnit + 1).ToString();

        //checking default video selected
        for (int i = 0; i < chapterBtns.Length; i++)
        {
            chapterBtns[i].GetComponentInChildren<Text>().text =
                MyMenuInfosLocal[MainMenuManager.CurrentUnit].TitleTours[i];

            MyChapterImgs[i].sprite = MyMenuInfosLocal[MainMenuManager.CurrentUnit].SpriteImgsInVideo[i];
            MyChapterText[i].text = MyMenuInfosLocal[MainMenuManager.CurrentUnit].TitleChapter[i];

            // A chapter button is clickable only when PlayerPrefsX marks that chapter as
            // downloaded; the loop runs over chapterBtns.Length, so the title, sprite, image and
            // text arrays need at least as many entries.
            if (PlayerPrefsX.GetBool("Unit" + MainMenuManager.CurrentUnit + "Chapter_" + i))
            {
                chapterBtns[i].GetComponent<Button>().interactable = true;
            }
            else
            {
                chapterBtns[i].GetComponent<Button>().interactable = false;
            }
        }

        MyVideoPlayer.Pause();
        //AudioManager Audios SetFalse
        AudioManager.MyVars.AmbientAudioSource.Pause();
        AudioManager.MyVars.musicAudioSource.Pause();
        AudioManager.MyVars.sfxAudioSource.Pause();
        AudioManager.MyVars.specialAudioSource.Pause();
        VideoManager.MyVars.narrationAudioSource.Pause();
    }

    

    public void HidePanel()
    {
        print ("Lake titikata");

        // Cleared until RenableCanOpenPanel runs 0.5 s later, so that the touch that closes the
        // panel cannot reopen it in Update.
        canOpenPanel = false;
        CanFollow = true;
        ManualHide = true;
        videoPlayerPanel.SetActive(false);
        // Undoes MouseDown's reparenting: the panel goes back under videoParent, 4 units forward
        // with no rotation.
        videoPlayerPanel.transform.parent = videoParent.transform;
        videoPlayerPanel.transform.localPosition = new Vector3(0f, 0f, 4f);
        videoPlayerPanel.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
        AudioManager.MyVars.MySelectSoundPlay();
        MyVideoPlayer.Play();

        // The player's Time is in milliseconds, so dividing by 1000 gives seconds. Hidden before
        // waitTime, the narration is scheduled for the remaining time, so a waitTime of 10 s at
        // 4000 ms gives a 6 s delay; otherwise the narration resumes only if it had started and
        // its clip position is not zero.
        if (MyVideoPlayer.Time / 1000 < VideoManager.MyVars.MyCurrentData.waitTime)//if the user pressed facke space
        {

            float MyTime2 = VideoManager.MyVars.MyCurrentData.waitTime - (MyVideoPlayer.Time / 1000);
            VideoManager.MyVars.narrationStarted = true;
            
            Invoke("StartAudioFromDelay", MyTime2);

            print("hide panel on deny space time");
        }
        else if((VideoManager.MyVars.narrationStarted) && VideoManager.MyVars.narrationAudioSource.time != 0)//already timed audio
        {
            VideoManager.MyVars.narrationAudioSource.Play();
            print("K" + VideoManager.MyVars.narrationAudioSource.time + VideoManager.MyVars.narrationStarted.ToString());
        }
        else
        {
            print("K AFTE TIME PASSED" + VideoManager.MyVars.narrationAudioSource.time + VideoManager.MyVars.narrationStarted.ToString());
        }


        //FadeInAudioVolume if audio source volume is les than 1;// prohibit clitch if the user touches the screen again
        if (AudioManager.MyVars.musicAudioSource.volume < 1)
        {
            VideoManager.MyVars.FadeInAudioVolume();
        }
        


        //AudioManager Audios
        AudioManager.MyVars.AmbientAudioSource.Play();
        AudioManager.MyVars.musicAudioSource.Play();
        AudioManager.MyVars.sfxAudioSource.Play();
        AudioManager.MyVars.specialAudioSource.Play();


        Invoke("RenableCanOpenPanel", 0.50f);
    }
    public void RenableCanOpenPanel()
    {
        canOpenPanel = true;
    }
    //similar function uded at videoManager 
    public void StartAudioFromDelay()
    {
        VideoManager.MyVars.narrationAudioSource.Play();
        SubManager.MyVars.startNarration();
        VideoManager.MyVars.videoStartPlaying = true;

    }

    public void ShowHideSubtitles()
    {
        
        AudioManager.MyVars.MySelectSoundPlay();
        // Toggles the subtitle object from its current active state and swaps the button sprite to
        // match.
        if (!VideoManager.MyVars.MySub.activeSelf)
        {
            VideoManager.MyVars.MySub.SetActive(true);
            MySubToogle.GetComponent<Image>().sprite = MySubOn;
        }
        else
        {
            VideoManager.MyVars.MySub.SetActive(false);
            MySubToogle.GetComponent<Image>().sprite = MySubOff;
        }
    }
    public int totalTracks;
    public bool canOpenPanel = true;

    public void NexTrack()
    {
        print("total tracks" + totalTracks);
            // The increment happens only below totalTracks, so the highest reachable track equals
            // totalTracks; VideoManager.ChangeTrack reads the new static track.
            if (MainMenuManager.CurrentTrack < totalTracks)
            {
                canOpenPanel = false;
                MainMenuManager.CurrentTrack++;
                videoPlayerPanel.SetActive(false);
                VideoManager.MyVars.ChangeTrack();
            }

    }

    public void PrevTrack()
    {
        if (MainMenuManager.CurrentTrack > 0)
        {
            canOpenPanel = false;
             // Clears the touch counter so that the next tap is measured from zero.
             pressCounter = 0;
            MainMenuManager.CurrentTrack--;
            videoPlayerPanel.SetActive(false);
            VideoManager.MyVars.ChangeTrack();
        }
    }


    /// <summary>
    /// Returns true only for a single touch in its Began phase whose deltaTime is above 0 and under
    /// 1 and whose deltaPosition is shorter than 1.
    /// </summary>
    public static bool IsDoubleTap()
    {
        bool result = false;
        float MaxTimeWait = 1;
        float VariancePosition = 1;

        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                float DeltaTime = Input.GetTouch(0).deltaTime;

                float DeltaPositionLength = Input.GetTouch(0).deltaPosition.magnitude;

                if (DeltaTime > 0 && DeltaTime < MaxTimeWait && DeltaPositionLength < VariancePosition)
                {
                    result = true;
                }
            }
        }
        return result;
    }
    public void ResetCameraAndPanelPos()
    {
        // Sends the panel back under videoParent at local (0, 3, 0), hides it and puts the
        // player's rotation back to identity.
        videoPlayerPanel.transform.parent = videoParent.transform;
        videoPlayerPanel.GetComponent<RectTransform>().localPosition = new Vector3(0f, 3f, 0);
        videoPlayerPanel.SetActive(false);
        TouchPhaseGyroScope.MyVars.PlayerT.transform.localRotation = Quaternion.identity;
        resetAll = false;
    }

    private Vector2 startPos;
    private Vector2 endPos;
    public Vector2 direction;

    public string message;

    public Text INFOT;
    public int pressCounter;
    public bool resetAll;

    void Update()
    {

        bool pointerDown = Input.GetMouseButtonDown(0);

        

        if (VRToggle.OnPhone == false)
        {
            if (Input.GetMouseButtonDown(0))
            {
                MouseDown();
            }
        }
        else
        {
           
            // pressCounter separates taps from drags: Began sets it to 1 and each Moved frame adds
            // 20, so one or two moves (21, 41) still count as a tap on release, while three moves
            // (61) count as a drag.
            if (Input.touchCount > 0)
            {
                Touch touch = Input.GetTouch(0); // get the touch
                switch (touch.phase) //check for the first toch
                {
                    //update the touch position into the start pos then make a direction based 
                    //on where the touch ended up when it ended
                    case TouchPhase.Began:
                        // Record initial touch position.
                        pressCounter = 0;
                        startPos = touch.position;
                        message = "Begun ";
                        pressCounter ++;
                        break;

                    case TouchPhase.Moved:
                        // Determine direction by comparing the current touch position with the initial one.
                        direction = touch.position - startPos;
                        message = "Moving ";
                        pressCounter += 20;
                        break;


                        // Stationary and Canceled touches fall here and leave the counter as it
                        // is; a canceled touch never opens the panel.
                        default:
                        
                        break;

                    case TouchPhase.Ended:
                        message = "Ending ";
                        endPos = touch.position;
                        if (pressCounter < 50 && canOpenPanel == true)
                        {
                            MouseDown();
                        }
                        break;
                }
            }
        }


        // While the panel is shown, its world rotation keeps only videoParent's yaw, so it stays
        // upright and faces the parent's heading without pitch or roll.
        if (videoPlayerPanel.activeSelf == true)//auto Init activeSelf true->false that we can then rotate it relativley fixed
        {
            videoPlayerPanel.transform.rotation = Quaternion.Euler(0f, videoParent.transform.rotation.eulerAngles.y, 0f);

        }
    }

    public void MouseDown()
    {
        // An already open panel is left untouched, so repeated taps do not reset it; ShowPanel
        // runs after the reparenting so it sees the panel already active.
        if (!videoPlayerPanel.activeSelf)
        {
            videoPlayerPanel.SetActive(true);
            videoPlayerPanel.transform.parent = gameObject.transform;

            ShowPanel();


        }
    }

    public void OnBackToMenu()
    {
        
        // Resets the shared selection, covers the switch with a fully opaque transition canvas,
        // turns off phone mode and XR, and loads the "MenuVR" scene through the loader.
        MainMenuManager.CurrentChapter = 0;
        MainMenuManager.CurrentTrack = 0;
        MainMenuManager.CurrentUnit = 0;

        videoPlayerPanel.SetActive(false);
        canvasTransition.SetActive(true);
        canvasTransition.GetComponent<CanvasGroup>().alpha = 1;
        VRToggle.OnPhone = false;
        XRSettings.enabled = false;
        lib.AssetBundleLoader.Instance.loadScene("MenuVR", "Assets/bookmenu", true);
    }
    public void ResetPos()
    {

        videoPlayerPanel.transform.parent = videoParent.transform;
        videoPlayerPanel.GetComponent<RectTransform>().localPosition = new Vector3(-0f, 0f, 4f);
        videoPlayerPanel.SetActive(false);

    }
    public void CloseExitVideoPanel()
    {
        // ManualHide is set by HidePanel and cleared by ShowPanel, so a second close with no
        // reopen in between does nothing.
        if (ManualHide == false)
        {
            videoPlayerPanel.SetActive(false);


            HidePanel();
        }


    }

    public bool CanFollow = true;

    private void Awake()
    {
        // Set in Awake so that SubManager and the menu can reach this panel through
        // MobileVideoPanelController.MyVars.
        MyVars = this;
    }

}
