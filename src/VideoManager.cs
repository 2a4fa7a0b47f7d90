/*
 * Plays a chapter's 360 video tracks in order, with narration, subtitles, ambient sounds and a
 * fading cover. The current unit, chapter and track come from static MainMenuManager values.
 * VideoStart builds the file path, picks the matching PhraseAsset, starts the video and schedules
 * StartNarration after waitTime. Once narration has begun, Update fades to black near the end of
 * the video. The fade's completion advances to the next track, or hands back to the panel
 * controller after the last track. ChangeTrack and ChangeChapter kill any running fade before
 * restarting. The videoStartPlaying and startfadeOut flags gate the end-of-video fade.
 */
using DG.Tweening;
using UMP;
using System.Collections;
using System.Collections.Generic;
using TextEffects;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.XR;

public class VideoManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and used as the shared access point by other components.
    /// </summary>
    public static VideoManager MyVars;
    public UniversalMediaPlayer MyVideoPlayer;
    public GameObject[] ModeEvents;
    public GameObject[] MyChapterButtons;
    public bool useSubtitles = true;
    public PhraseAsset[] ScriptableData;
    public GameObject MySub;
    public Text mySubText;
    public AudioSource narrationAudioSource;
    public int counter;
    public bool CallOnceSmthing;
    public PhraseAsset MyCurrentData;
    public bool narrationStarted;
    public GameObject CanvasFade;

    public GameObject[] specialSounds;

    public bool startfadeOut;

    public bool videoStartPlaying;

    public GameObject reticlePointer;

    Tween fadeTween;


    void Start()
    {
        InitVideoScene();
        VideoStart();
    }

    /// <summary>
    /// Awake runs before Start, so the XR mode is chosen before the first video starts.
    /// </summary>
    void Awake()
    {
        MyVars = this;
        StartCoroutine(XRToggle());
    }

    void OnEnable()
    {
        // Unit 4, chapter 2 turns this object 180 degrees about Y; every other selection resets
        // the rotation.
        if (MainMenuManager.CurrentUnit == 4 && MainMenuManager.CurrentChapter == 2)
        {
            this.gameObject.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);

        }
        else
        {
            this.gameObject.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
        }
    }

    /// <summary>
    /// Cardboard mode turns on ModeEvents[0] and the reticle. It loads the Cardboard device and
    /// waits a frame before enabling XR, because the device load completes on the next frame. Both
    /// branches then unload the Loading scene.
    /// </summary>
    public IEnumerator XRToggle()
    {
        if (!VRToggle.OnPhone)
        {
            print("VRToggle.OnPhone" + VRToggle.OnPhone);
            ModeEvents[0].SetActive(true);
            ModeEvents[1].SetActive(false);
            reticlePointer.SetActive(true);
            XRSettings.LoadDeviceByName("Cardboard");
            yield return null;
            XRSettings.enabled = true;
            yield return SceneManager.UnloadSceneAsync("Loading");
        }
        else
        {
            ModeEvents[0].SetActive(false);
            ModeEvents[1].SetActive(true);
            reticlePointer.SetActive(false);
            print("VRToggle.OnPhone" + VRToggle.OnPhone);
            yield return SceneManager.UnloadSceneAsync("Loading");
        }
    }

    /// <summary>
    /// If several assets match, the last one wins; if none matches, MyCurrentData keeps its
    /// previous value.
    /// </summary>
    public void FindCurrentData()
    {
        print("entered Find currentData" + MainMenuManager.CurrentUnit);
        for (int i = 0; i < ScriptableData.Length; i++)
        {
            if (ScriptableData[i].MyUnit == MainMenuManager.CurrentUnit && ScriptableData[i].MyChapter == MainMenuManager.CurrentChapter && ScriptableData[i].MyPart == MainMenuManager.CurrentTrack)
            {
                print("Current Data" + ScriptableData[i].name);
                MyCurrentData = ScriptableData[i];
            }
        }
    }

    /// <summary>
    /// Reads MyCurrentData, so FindCurrentData must have run first.
    /// </summary>
    public void UpdateAudioValues()
    {
        narrationAudioSource.clip = MyCurrentData.Clip;

        for (int i = 0; i < specialSounds.Length; i++)
        {

            specialSounds[i].GetComponent<DynamicAudioAmbient>().EnableCustomAudio();
        }
    }
    public void FadeOutAudioVolume()
    {
        for (int i = 0; i < specialSounds.Length; i++)
        {
            specialSounds[i].GetComponent<DynamicAudioAmbient>().FadeOutCustomAudio();
        }
    }
    public void FadeInAudioVolume()
    {
        for (int i = 0; i < specialSounds.Length; i++)
        {
            specialSounds[i].GetComponent<DynamicAudioAmbient>().FadeInCustomAudio();
        }
    }



    /// <summary>
    /// Called by name through Invoke from VideoStart. It sets videoStartPlaying, so the
    /// end-of-video check in Update only starts after narration begins.
    /// </summary>
    public void StartNarration()
    {
        narrationStarted = true;
        narrationAudioSource.Stop();
        narrationAudioSource.Play();
        SubManager.MyVars.startNarration();

        videoStartPlaying = true;




    }

    void Update()
    {
        if (videoStartPlaying)
        {
            // Both values are divided by 1000 before the difference is compared with 2. Setting
            // startfadeOut in ChangeFadeToBlack stops this from firing again until InitVideoScene
            // clears it.
            if ((MyVideoPlayer.Length / 1000) - (MyVideoPlayer.Time / 1000) < 2 && !startfadeOut)
            {
                print("now change");
                ChangeFadeToBlack();
            }
        }
    }

    public void IncreaceCounter()
    {
        print("next subtitles counter");
        CallOnceSmthing = false;
        // The counter never exceeds the number of timings in the current data.
        if (counter < MyCurrentData.Timings.Count)
        {
            counter = counter + 1;
        }

    }

    /// <summary>
    /// Clears subtitle progress and text so a new track starts its subtitles from the first timing.
    /// </summary>
    public void InitSubtitles()
    {
        counter = 0;
        CallOnceSmthing = false;
        narrationStarted = false;

        mySubText.text = "";
    }

    /// <summary>
    /// Resets the flags that Update checks and cancels the pending narration, so a stopped video
    /// cannot trigger another fade to black.
    /// </summary>
    public void InitVideoScene()
    {
        CancelInvoke();
        narrationAudioSource.Stop();

        for (int i = 0; i < specialSounds.Length; i++)
        {
            // Each special sound object must carry an AudioSource; all of them are silenced along
            // with the narration.
            specialSounds[i].GetComponent<AudioSource>().Stop();
        }

        videoStartPlaying = false;

        MyVideoPlayer.Stop();
        startfadeOut = false;

    }

    /// <summary>
    /// For example, unit 1, chapter 2, track 0 gives persistentDataPath +
    /// "/VR/Units/Unit1Chapter_2/track_0.mp4".
    /// </summary>
    public void PrePareVideoPath()
    {
        print("chapter change current chapter" + MainMenuManager.CurrentChapter);
        MyVideoPlayer.Path = Application.persistentDataPath + "/VR/Units/Unit" +
                          MainMenuManager.CurrentUnit + "Chapter_" + MainMenuManager.CurrentChapter + "/track_" + MainMenuManager.CurrentTrack + ".mp4";
    }

    /// <summary>
    /// The order matters. The path must be set before Play. FindCurrentData must run before the
    /// subtitle, audio and Invoke steps, because they read MyCurrentData.
    /// </summary>
    public void VideoStart()
    {
        // Moves the video panel under its parent in front of the view, hides it, and allows it to
        // be reopened.
        MobileVideoPanelController.MyVars.videoPlayerPanel.transform.parent = MobileVideoPanelController.MyVars.videoParent.transform;
        MobileVideoPanelController.MyVars.videoPlayerPanel.transform.localPosition = new Vector3(0f, 0f, 4f);
        MobileVideoPanelController.MyVars.videoPlayerPanel.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);

        PrePareVideoPath();
        FindCurrentData();
        InitSubtitles();
        SubManager.MyVars.UpdateValues();
        UpdateAudioValues();
        FadeInAudioVolume();
        ChangeFadeToWhite();
        MyVideoPlayer.Play();


        MobileVideoPanelController.MyVars.videoPlayerPanel.SetActive(false);
        MobileVideoPanelController.MyVars.canOpenPanel = true;
        Invoke("StartNarration", MyCurrentData.waitTime);

    }

    public void ChangeFadeToWhite()
    {
        CanvasFade.gameObject.SetActive(true);
        // Fades the cover's alpha to 0 over 2 seconds after a 1-second delay, revealing the video.
        CanvasFade.GetComponent<CanvasGroup>().DOFade(0f, 2f).SetDelay(1f);
    }

    public void ChangeFadeToBlack()
    {
        // The flags are set first so Update does not start a second fade while this one runs.
        startfadeOut = true;
        videoStartPlaying = false;
        FadeOutAudioVolume();
        CanvasFade.gameObject.SetActive(true);
        CanvasFade.GetComponent<CanvasGroup>().alpha = 0f;
        // Alpha starts at 0 and rises to 1 over 2 seconds; the tween is kept so ChangeTrack or
        // ChangeChapter can kill it.
        fadeTween = CanvasFade.GetComponent<CanvasGroup>().DOFade(1f, 2f).OnComplete(CompleteDFade);
    }

    public void CompleteDFade()
    {
        startfadeOut = true;
        videoStartPlaying = false;
        VideoEndNextTrack();
    }


    /// <summary>
    /// Does not change CurrentTrack itself; when the fade ends, playback restarts with whatever
    /// track MainMenuManager then holds.
    /// </summary>
    public void ChangeTrack()
    {
        print("change track pressed");
        // A fade still running would end on its own and change the track a second time.
        fadeTween?.Kill();
        CanvasFade.gameObject.SetActive(true);
        fadeTween = CanvasFade.GetComponent<CanvasGroup>().DOFade(1f, 2f).OnComplete(CompleteDchangeTrackFade);
    }

    public void CompleteDchangeTrackFade()
    {
        InitVideoScene();
        VideoStart();
    }

    public void VideoEndNextTrack()
    {
        InitVideoScene();
        // Tracks run from 0 to 3. For example, finishing track 2 plays track 3, and finishing
        // track 3 calls MouseDown on the panel controller instead.
        if (MainMenuManager.CurrentTrack < 3)
        {
            MainMenuManager.CurrentTrack = MainMenuManager.CurrentTrack + 1;
            VideoStart();
        }
        else
        {
            MobileVideoPanelController.MyVars.MouseDown();

        }

    }

    public void ChangeChapter(int ChapterNum)
    {
        // Killing the fade stops a pending completion from moving to another track after the
        // chapter switch.
        fadeTween?.Kill();
        MainMenuManager.CurrentChapter = ChapterNum;
        MainMenuManager.CurrentTrack = 0;

        for (int i = 0; i < MyChapterButtons.Length; i++)
        {
            MyChapterButtons[i].GetComponent<Button>().interactable = true;
        }
        // ChapterNum must be a valid index into MyChapterButtons. The current chapter's button is
        // the only one disabled.
        MyChapterButtons[ChapterNum].GetComponent<Button>().interactable = false;

        InitVideoScene();
        VideoStart();
    }

}
