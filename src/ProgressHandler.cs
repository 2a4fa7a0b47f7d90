/*
 * Keeps a seek slider and the media player in step: a coroutine copies the player's Position into
 * the slider every frame, and OnSliderValueChange writes the slider back as the new Position and
 * restarts subtitles for it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProgressHandler : MonoBehaviour
{
    public static ProgressHandler Instance;
    public GameObject videoPlayer;

    public Slider mySlider;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        StartCoroutine(SeekBarTime());
    }

    private IEnumerator SeekBarTime()
    {
        while (true)
        {
            mySlider.value = videoPlayer.GetComponent<UMP.UniversalMediaPlayer>().Position;
            yield return null;
        }
    }

    public void OnSliderValueChange()
    {
        videoPlayer.GetComponent<UMP.UniversalMediaPlayer>().Position = mySlider.value;
        SubtitleDisplayer.Instance.StartSubs();

    }
}
