/*
 * Shows the subtitle line matching the current video time. StartSubs restarts a single coroutine
 * that waits for the media player to play, builds a parser from the assigned asset or from
 * Resources "subs/<category>/<current downloaded video>", then updates the text each frame until
 * playback stops or subtitles run out. Because the loop ends on pause, callers restart it on
 * resume or seek.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SubtitleDisplayer : MonoBehaviour {

    public static SubtitleDisplayer Instance;
    public TextAsset Subtitle;
    public Text subsText;
    public UnityEngine.Video.VideoPlayer myVideoPlayer;
    public GameObject myVideoPlayerPlugin;
    private double elapsed;
    private SRTParser parser;
    private Coroutine SubsCoroutine;

    void Awake()
    {
        Instance = this;
    }

    public void StartSubs()
    {
        // Stopping the old coroutine first keeps only one loop writing subsText.
        if (SubsCoroutine != null)
        {
            StopCoroutine(SubsCoroutine);
        }
        SubsCoroutine = StartCoroutine(Begin());
    }

    private IEnumerator Begin()
    {
        subsText.text = string.Empty;
        while (!myVideoPlayerPlugin.GetComponent<UMP.UniversalMediaPlayer>().IsPlaying)
        {
            yield return null;
        }
        if (Subtitle != null)
        {
            parser = new SRTParser(Subtitle);
        }
        else if (Resources.Load("subs/" + VideoControllersScript.videoCategory + "/" + SetThumbs.Instance.downloadedVideos[SetThumbs.Instance.currentPlayingVideoNumber]))
        {
            parser = new SRTParser("subs/" + VideoControllersScript.videoCategory + "/" + SetThumbs.Instance.downloadedVideos[SetThumbs.Instance.currentPlayingVideoNumber]);
        }
        else
        {
            yield break;
        }
        SubtitleBlock currentSubtitle = null;
        while (myVideoPlayerPlugin.GetComponent<UMP.UniversalMediaPlayer>().IsPlaying)
        {
            if (myVideoPlayer != null)
            {
                elapsed = myVideoPlayer.time;
            }
            else
            {
                // The plugin's Time is divided by 1000 to get seconds, e.g. 12500 gives 12.5.
                elapsed = myVideoPlayerPlugin.GetComponent<UMP.UniversalMediaPlayer>().Time / 1000f;
            }
            var subtitle = parser.GetForTime(elapsed);
            if (subtitle == null)
            {
                subsText.text = string.Empty;
                Debug.Log("Subtitles ended");
                yield break;
            }
            // The parser returns the same block instances and SubtitleBlock defines no Equals, so
            // this reference check sets the text only when the block changes.
            if (!subtitle.Equals(currentSubtitle))
            {
                currentSubtitle = subtitle;
                subsText.text = currentSubtitle.Text;
            }
            yield return null;
        }
        yield break;
    }
}
