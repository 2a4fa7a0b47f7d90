/*
 * Plays this scene's video through the UMP player and drives its play, pause and stop buttons.
 * Start points the player at DEFAULT_PATH/videoPath, plays it and registers an end-of-video
 * handler that marks the scene's activity complete, counts an attempt and loads the LessonMenu
 * scene. Play also restarts subtitles, which stop on their own when playback pauses.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using lib;

public class VideoPlayerHandler : MonoBehaviour
{
    //path to video
    public string videoPath;
    /// <summary>
    /// When empty, VideoSwitch hides itself; otherwise it swaps the player between this path and
    /// videoPath.
    /// </summary>
    public string stereoscopicPath;

    public SceneData SD;
    public ActivityData activityData = new ActivityData();

    public GameObject videoPlayer;

    //Controls
    public Button stereoscopicButton;
    public Button pauseButton;
    public Button playButton;
    public Button stopButton;

    //Subss
    public Text subsText;

    void Start()
    {
        SD = (SceneData)FindObjectOfType(typeof(SceneData));
        // Replaces the default ActivityData with the SceneData's instance, so completion written
        // here reaches the scene's data.
        activityData = SD.activityData;
        playButton.onClick.AddListener(OnPlayClick);
        pauseButton.onClick.AddListener(OnPauseClick);
        stopButton.onClick.AddListener(OnStopClick);
        videoPlayer.GetComponent<UMP.UniversalMediaPlayer>().Path = MainSettings.Instance.DEFAULT_PATH + "/" + videoPath;
        videoPlayer.GetComponent<UMP.UniversalMediaPlayer>().Play();
        videoPlayer.GetComponent<UMP.UniversalMediaPlayer>().AddEndReachedEvent(new UnityEngine.Events.UnityAction(OnVideoComplete));
    }

    private void OnVideoComplete()
    {
        activityData.isCompleted = true;
        activityData.attempts++;
        AssetBundleLoader.Instance.loadScene("LessonMenu", AssetBundleLoader.Instance.LessonBundlePath, true);
    }

    private void OnPlayClick()
    {
        videoPlayer.GetComponent<UMP.UniversalMediaPlayer>().Play();
        if (SubtitleDisplayer.Instance)
        {
            SubtitleDisplayer.Instance.StartSubs();
        }
        playButton.gameObject.SetActive(false);
        stopButton.gameObject.SetActive(true);
        pauseButton.gameObject.SetActive(true);
    }

    private void OnPauseClick()
    {
        videoPlayer.GetComponent<UMP.UniversalMediaPlayer>().Pause();
        playButton.gameObject.SetActive(true);
        pauseButton.gameObject.SetActive(false);
        stopButton.gameObject.SetActive(true);

    }

    private void OnStopClick()
    {
        // Stop rewinds to Time 1 and pauses rather than halting, leaving the play and stop buttons
        // shown.
        subsText.text = string.Empty;
        videoPlayer.GetComponent<UMP.UniversalMediaPlayer>().Time = 1;
        videoPlayer.GetComponent<UMP.UniversalMediaPlayer>().Pause();
        playButton.gameObject.SetActive(true);
        pauseButton.gameObject.SetActive(false);
        stopButton.gameObject.SetActive(true);
    }
}
