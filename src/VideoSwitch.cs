using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Switches between the normal and stereoscopic video, keeping the playback time.
/// </summary>
public class VideoSwitch : MonoBehaviour, IPointerClickHandler
{
    public VideoPlayerHandler videoPlayerHandler;
    public SubtitleDisplayer subtitleDisplayer;

    public RawImage videoProjector;

    public long currentTime { get; set; }
    public GameObject playButton;
    public GameObject pauseButton;


    void Start()
    {
        // Hidden when no stereoscopic path is set.
        gameObject.SetActive(!string.IsNullOrEmpty(videoPlayerHandler.stereoscopicPath));
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (GetComponent<Button>().interactable == true)
        {
            StartCoroutine(playStereoscopic());
        }
    }

    /// <summary>
    /// The button is disabled during the switch so repeated clicks cannot start overlapping
    /// switches.
    /// </summary>
    IEnumerator playStereoscopic() //coroutine for playing video
    {
        playButton.SetActive(false);
        pauseButton.SetActive(true);
        GetComponent<Button>().interactable = false;
        while (!videoPlayerHandler.videoPlayer.GetComponent<UMP.UniversalMediaPlayer>().IsReady) //while video is not ready
        {
            yield return null; //nothing
        }

        subtitleDisplayer.StartSubs(); //starts subs in coroutine (sync in miliseconds with videotime, but pauses, when video is paused)
        videoPlayerHandler.videoPlayer.GetComponent<UMP.UniversalMediaPlayer>().Pause(); //pauses video player
        // Time is read after pausing so it matches the frame shown.
        currentTime = videoPlayerHandler.videoPlayer.GetComponent<UMP.UniversalMediaPlayer>().Time; //saves current time (in miliseconds)
        // Toggles between the two paths; any other current path switches to the stereoscopic one.
        videoPlayerHandler.videoPlayer.GetComponent<UMP.UniversalMediaPlayer>().Path = (videoPlayerHandler.videoPlayer.GetComponent<UMP.UniversalMediaPlayer>().Path == MainSettings.Instance.DEFAULT_PATH + "/" + videoPlayerHandler.stereoscopicPath) ? MainSettings.Instance.DEFAULT_PATH + "/" + videoPlayerHandler.videoPath : MainSettings.Instance.DEFAULT_PATH + "/" + videoPlayerHandler.stereoscopicPath; //changes video path to other version of video

        while (!videoPlayerHandler.videoPlayer.GetComponent<UMP.UniversalMediaPlayer>().IsReady) //while video is not ready
        {
            yield return null; //nothing
        }
        // The projector is blacked out while the new file seeks, then restored after 0.5 s.
        videoProjector.color = new Color32(0, 0, 0, 255);
        videoPlayerHandler.videoPlayer.GetComponent<UMP.UniversalMediaPlayer>().Play(); //plays video 
        // Seek is applied after Play, once the new file is ready.
        videoPlayerHandler.videoPlayer.GetComponent<UMP.UniversalMediaPlayer>().Time = currentTime; //sets time in video player (in miliseconds)
        yield return new WaitForSeconds(0.5f); //waits for 0.5s
        GetComponent<Button>().interactable = true;
        videoProjector.color = new Color32(255, 255, 255, 255);
        // Subtitles restart because the path change stopped playback and ended the subtitle loop.
        subtitleDisplayer.StartSubs(); //starts subs in coroutine again
        // A grey button marks that the stereoscopic version is playing.
        if (videoPlayerHandler.videoPlayer.GetComponent<UMP.UniversalMediaPlayer>().Path == MainSettings.Instance.DEFAULT_PATH + "/" + videoPlayerHandler.stereoscopicPath)
        {
            videoPlayerHandler.stereoscopicButton.image.color = new Color32(116, 116, 116, 255);
        }
        else
        {
            videoPlayerHandler.stereoscopicButton.image.color = new Color32(255, 255, 255, 255);
        }
    }
}
