/*
 * Runs playback and its controls for the list of downloaded videos kept in SetThumbs, with the
 * shared currentPlayingVideoNumber picking the entry to play. The previous and next buttons step
 * that index and call SetVideoPlayer. SetVideoPlayer builds the file path from the entry and
 * videoCategory, updates the buttons, starts a blinking highlight on the entry's thumbnail and
 * calls OnPlayClick. OnPlayClick starts TimeCounter, which shows elapsed and total time until
 * OnVideoComplete sets isCompleted, then moves on or stops. The stereoscopic button switches to a
 * file with an "S" prefix and back, keeping the playback time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UMP;
using System.IO;

public class VideoControllersScript : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the most recent instance, so other scripts can reach this controller.
    /// </summary>
    public static VideoControllersScript Instance;
    public Button playBtn;
    public Button pauseBtn;
    public Button nextVideoBtn;
    public Button previousVideoBtn;
    public GameObject subsSwitchBtn;

    public Button StereoscopicBtn;
    public GameObject myVideoPlayer;
    public RawImage myVideoPlayerProjector;
    public static string videoCategory;

    Vector2 initialSize;

    Vector3 initialPosition;

    public Text timeProgress;
    bool isCompleted;
    string previousPlayingVideoName = "";

    public bool isFullScreen;

    public Button zoomIn, zoomOut;

    public GameObject subsPanel;

    public GameObject playButton;
    public GameObject pauseButton;

    public GameObject contentGameObject;
    bool autoPlayNext = true;

    public bool IsPaused;

    private void Awake()
    {
        Instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        // Only the "Video" category shows the subtitle toggle and panel.
        if (videoCategory != "Video")
        {
            subsSwitchBtn.SetActive(false);
            subsPanel.SetActive(false);
        }

        // ExitFullScreen restores the projector's size and position from these two values.
        initialSize = myVideoPlayerProjector.GetComponent<RectTransform>().sizeDelta;
        initialPosition = myVideoPlayerProjector.transform.localPosition;
        previousVideoBtn.onClick.AddListener(OnPreviousClick);
        nextVideoBtn.onClick.AddListener(OnNextClick);
        playBtn.onClick.AddListener(OnPlayClick);
        pauseBtn.onClick.AddListener(OnPauseClick);
        StereoscopicBtn.onClick.AddListener(StereoscopicClick);
    }

    public void OnVideoComplete()
    {
        isCompleted = true;
    }

    public void SetVideoPlayer()
    {
        
            // Returns the last highlighted thumbnail to white, because StopAllCoroutines below
            // ends its blink at whatever color it had. Thumbnail GameObjects are found by the list
            // entry's name.
            if(previousPlayingVideoName != "")
            {
                GameObject.Find(previousPlayingVideoName).GetComponent<thumbContainer>().thumbBack.color = new Color32(255, 255, 255, 255);
            }
            StereoscopicBtn.image.color = new Color32(255, 255, 255, 255);
            
            if (SetThumbs.Instance.downloadedVideos.Count != 0)
            {
                // Shows the stereoscopic button only when the "S" variant file exists. For entry
                // "ab-cd" in category "Video", the path is DEFAULT_PATH/abcd/SVideocd.mp4. Each
                // entry needs a hyphen, or Split('-')[1] throws.
                StereoscopicBtn.gameObject.SetActive(File.Exists(MainSettings.Instance.DEFAULT_PATH + "/" + SetThumbs.Instance.downloadedVideos[SetThumbs.Instance.currentPlayingVideoNumber].Replace("-", "") + "/S" + videoCategory + SetThumbs.Instance.downloadedVideos[SetThumbs.Instance.currentPlayingVideoNumber].Split('-')[1] + ".mp4"));

            }

            // These checks keep the index in range, since OnPreviousClick and OnNextClick
            // themselves do no bounds checks.
            if (SetThumbs.Instance.currentPlayingVideoNumber == 0)
            {
                previousVideoBtn.interactable = false;
            }
            else
            {
                previousVideoBtn.interactable = true;
            }

            // With 5 videos, index 4 disables next. With an empty list, 0 >= -1 disables it as
            // well.
            if (SetThumbs.Instance.currentPlayingVideoNumber >= SetThumbs.Instance.downloadedVideos.Count - 1)
            {
                nextVideoBtn.interactable = false;
            }
            else
            {
                nextVideoBtn.interactable = true;
            }

            playBtn.gameObject.SetActive(false);
            pauseBtn.gameObject.SetActive(true);


        // Stops the old highlight blink and time counter before new ones start, so two thumbnails
        // never blink at once; a stereoscopic switch stopped with them gives its button and
        // projector back.
        StopAllCoroutines();
        StereoscopicBtn.interactable = true;
        myVideoPlayerProjector.color = new Color32(255, 255, 255, 255);
        if (SetThumbs.Instance.downloadedVideos.Count != 0)
        {
            previousPlayingVideoName = SetThumbs.Instance.downloadedVideos[SetThumbs.Instance.currentPlayingVideoNumber];
            StartCoroutine(HighLightPlayingVideo());
            // Builds the same path as the stereoscopic check but without the "S" prefix, so
            // "ab-cd" gives DEFAULT_PATH/abcd/Videocd.mp4.
            myVideoPlayer.GetComponent<UniversalMediaPlayer>().Path = MainSettings.Instance.DEFAULT_PATH + "/" + SetThumbs.Instance.downloadedVideos[SetThumbs.Instance.currentPlayingVideoNumber].Replace("-", "") + "/" + videoCategory + SetThumbs.Instance.downloadedVideos[SetThumbs.Instance.currentPlayingVideoNumber].Split('-')[1] + ".mp4";
            // Clearing IsPaused makes OnPlayClick stop and then play, so the new path starts from
            // its beginning.
            IsPaused = false;
            OnPlayClick();
        }
        else
        {
            // No downloaded videos: playback controls are left disabled or hidden.
            pauseBtn.interactable = false;
            StereoscopicBtn.gameObject.SetActive(false);
            subsSwitchBtn.gameObject.SetActive(false);
        }
    }

    IEnumerator HighLightPlayingVideo()
    {
        // Brings the layout up to date before thumbnail and content positions are read.
        Canvas.ForceUpdateCanvases();

        GameObject currentPlayingVideoThumb = GameObject.Find(SetThumbs.Instance.downloadedVideos[SetThumbs.Instance.currentPlayingVideoNumber]);

        // Recenters the scroll content when the thumbnail is below or above the viewport, the
        // content's grandparent. With a viewport 500 high, a thumbnail 100 high at y -900 and
        // content at 0: 899 > 400 triggers, and content moves to 900 - 250 + 50 = 700.
        if (Mathf.Abs(currentPlayingVideoThumb.transform.localPosition.y) - Mathf.Abs(contentGameObject.transform.localPosition.y) - 1 > contentGameObject.transform.parent.parent.GetComponent<RectTransform>().rect.height - currentPlayingVideoThumb.transform.GetComponent<RectTransform>().rect.height || Mathf.Abs(currentPlayingVideoThumb.transform.localPosition.y) < Mathf.Abs(contentGameObject.transform.localPosition.y) - 1)
        {
            contentGameObject.transform.localPosition = new Vector3(0, Mathf.Abs(currentPlayingVideoThumb.transform.localPosition.y) - contentGameObject.transform.parent.parent.GetComponent<RectTransform>().rect.height / 2 + currentPlayingVideoThumb.transform.GetComponent<RectTransform>().rect.height / 2, 0);
        }

        // Switches the thumbnail between full and partial red alpha every second, until a
        // StopAllCoroutines call ends it.
        while (true)
        {
            currentPlayingVideoThumb.GetComponent<thumbContainer>().thumbBack.color = new Color32(255, 0, 0, 255);
            yield return new WaitForSeconds(1);
            currentPlayingVideoThumb.GetComponent<thumbContainer>().thumbBack.color = new Color32(255, 0, 0, 100);
            yield return new WaitForSeconds(1);
        }
    }

    void StereoscopicClick()
    {
        StartCoroutine(clickStereoscopic());
    }
    IEnumerator clickStereoscopic()
    {

            playButton.SetActive(false);
            pauseButton.SetActive(true);

        // Blocks further switches until the new file is playing and 0.5 seconds have passed.
        StereoscopicBtn.interactable = false;
        myVideoPlayer.GetComponent<UniversalMediaPlayer>().Pause();
        
        // Saves the position so the other file resumes at the same point.
        long currentTime = myVideoPlayer.GetComponent<UniversalMediaPlayer>().Time;

        // If the normal file is playing, switches to the "S" file and greys the button. Otherwise
        // switches back and restores white.
        if (myVideoPlayer.GetComponent<UniversalMediaPlayer>().Path == MainSettings.Instance.DEFAULT_PATH + "/" + SetThumbs.Instance.downloadedVideos[SetThumbs.Instance.currentPlayingVideoNumber].Replace("-", "") + "/" + videoCategory + SetThumbs.Instance.downloadedVideos[SetThumbs.Instance.currentPlayingVideoNumber].Split('-')[1] + ".mp4")
        {
            StereoscopicBtn.image.color = new Color32(150, 150, 150, 255);
            myVideoPlayer.GetComponent<UniversalMediaPlayer>().Path = MainSettings.Instance.DEFAULT_PATH + "/" + SetThumbs.Instance.downloadedVideos[SetThumbs.Instance.currentPlayingVideoNumber].Replace("-", "") + "/S" + videoCategory + SetThumbs.Instance.downloadedVideos[SetThumbs.Instance.currentPlayingVideoNumber].Split('-')[1] + ".mp4";
        }
        else
        {
            StereoscopicBtn.image.color = new Color32(255, 255, 255, 255);
            myVideoPlayer.GetComponent<UniversalMediaPlayer>().Path = MainSettings.Instance.DEFAULT_PATH + "/" + SetThumbs.Instance.downloadedVideos[SetThumbs.Instance.currentPlayingVideoNumber].Replace("-", "") + "/" + videoCategory + SetThumbs.Instance.downloadedVideos[SetThumbs.Instance.currentPlayingVideoNumber].Split('-')[1] + ".mp4";

        }

        // Play and seek only once the player reports that the new path is ready.
        while (!myVideoPlayer.GetComponent<UniversalMediaPlayer>().IsReady)
        {
            yield return null;
        }

        // The projector stays black during the seek and for half a second after it, then returns
        // to white.
        myVideoPlayerProjector.color = new Color32(0, 0, 0, 255);
        myVideoPlayer.GetComponent<UniversalMediaPlayer>().Play();
        myVideoPlayer.GetComponent<UniversalMediaPlayer>().Time = currentTime;

        yield return new WaitForSeconds(0.5f);
        StereoscopicBtn.interactable = true;
        myVideoPlayerProjector.color = new Color32(255, 255, 255, 255);

    }

    IEnumerator TimeCounter()
    {
        // Waits until the player knows the length, so the total time isn't shown as 00:00.
        while (myVideoPlayer.GetComponent<UniversalMediaPlayer>().Length <= 0)
        {
            yield return null;
        }

        // The time is counted in milliseconds. A length of 125000 gives 125 seconds, shown as
        // 02:05.
        int totalMinutes = Mathf.FloorToInt(myVideoPlayer.GetComponent<UniversalMediaPlayer>().Length / 1000 / 60);
        int totalSeconds = Mathf.FloorToInt((myVideoPlayer.GetComponent<UniversalMediaPlayer>().Length / 1000) - totalMinutes * 60);

        // Updates the label every frame until OnVideoComplete sets isCompleted.
        while (!isCompleted)
        {
            int minutes = Mathf.FloorToInt(myVideoPlayer.GetComponent<UniversalMediaPlayer>().Time / 1000 / 60);
            int seconds = Mathf.FloorToInt((myVideoPlayer.GetComponent<UniversalMediaPlayer>().Time / 1000) - minutes * 60);
            timeProgress.text = "<color=#00ffffff>" + string.Format("{0:00}:{1:00}", minutes, seconds) + " / </color>" + string.Format("{0:00}:{1:00}", totalMinutes, totalSeconds);
            yield return null;
        }

        // Advances automatically unless this is the last video. Otherwise it resets to the play
        // state and shows 00:00 against the total.
        if (SetThumbs.Instance.currentPlayingVideoNumber != SetThumbs.Instance.downloadedVideos.Count - 1 && autoPlayNext)
        {
            OnNextClick();
        }
        else
        {
            playBtn.gameObject.SetActive(true);
            pauseBtn.gameObject.SetActive(false);
            myVideoPlayer.GetComponent<UniversalMediaPlayer>().Stop();
            // Also ends the thumbnail highlight blink.
            StopAllCoroutines();
            timeProgress.text = "<color=#00ffffff>00:00 / </color>" + string.Format("{0:00}:{1:00}", totalMinutes, totalSeconds);
        }
    }

    void OnPreviousClick()
    {
        // Relies on SetVideoPlayer having disabled this button at index 0.
        SetThumbs.Instance.currentPlayingVideoNumber--;
        SetVideoPlayer();
    }

    void OnNextClick()
    {
        SetThumbs.Instance.currentPlayingVideoNumber++;
        SetVideoPlayer();
    }

    
    void OnPlayClick()
    {
        // After a pause, playback resumes where it was. Otherwise the player is stopped first, so
        // it restarts from the beginning.
        if (IsPaused)
        {
            myVideoPlayer.GetComponent<UniversalMediaPlayer>().Play();
        }
        else
        {
            myVideoPlayer.GetComponent<UniversalMediaPlayer>().Stop();
            myVideoPlayer.GetComponent<UniversalMediaPlayer>().Play();
        }
        isCompleted = false;
        pauseBtn.gameObject.SetActive(true);
        playBtn.gameObject.SetActive(false);
        SubtitleDisplayer.Instance.StartSubs();
        // A new TimeCounter starts on each call. SetVideoPlayer and OnPauseClick stop the previous
        // one first, and one that has finished ends by itself.
        StartCoroutine(TimeCounter());
    }

    
    void OnPauseClick()
    {
        myVideoPlayer.GetComponent<UniversalMediaPlayer>().Pause();
        IsPaused = true;
        // Stops the time counter and the highlight blink, so the current thumbnail keeps its last
        // color; a stereoscopic switch stopped with them gives its button and projector back.
        StopAllCoroutines();
        StereoscopicBtn.interactable = true;
        myVideoPlayerProjector.color = new Color32(255, 255, 255, 255);
        playBtn.gameObject.SetActive(true);
        pauseBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// Centers the projector at a fixed size of 1777 by 1000 and hides the bar. ExitFullScreen
    /// undoes this with the values saved in Start.
    /// </summary>
    public void FullScreen()
    {
        isFullScreen = true;
        zoomIn.gameObject.SetActive(false);
        zoomOut.gameObject.SetActive(true);
        BarController.Instance.hide();
        myVideoPlayerProjector.transform.localPosition = new Vector3(0, 0, 0);
        myVideoPlayerProjector.GetComponent<RectTransform>().sizeDelta = new Vector2(1777, 1000);
    }

    public void ExitFullScreen()
    {
        isFullScreen = false;
        zoomIn.gameObject.SetActive(true);
        zoomOut.gameObject.SetActive(false);
        BarController.Instance.show();
        myVideoPlayerProjector.transform.localPosition = initialPosition;
        myVideoPlayerProjector.GetComponent<RectTransform>().sizeDelta = initialSize;
    }
}
