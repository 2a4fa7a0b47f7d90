/*
 * Builds one thumbnail button per sprite of the chosen video category, enabling only those whose
 * video file exists on disk, and tracks which downloaded video is current. downloadedVideos keeps
 * the names of the found videos in thumbnail order, and currentPlayingVideoNumber indexes into it,
 * staying -1 when none exist. Start and every thumbnail click end by asking VideoControllersScript
 * to set up the player.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Video;

public class SetThumbs : MonoBehaviour
{

    public static SetThumbs Instance;

    public GameObject thumbContainer;
    public VideoPlayer myVideoPlayer;

    public Sprite[] thumbsArray;
    public Sprite[] VideoThumbs;
    public Sprite[] GVideoThumbs;

    public int currentPlayingVideoNumber = -1;

    public List<string> downloadedVideos;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // With any other category, thumbsArray keeps its inspector value.
        if (VideoControllersScript.videoCategory == "Video")
        {
            thumbsArray = VideoThumbs;
        }
        else if (VideoControllersScript.videoCategory == "GVideo")
        {
            thumbsArray = GVideoThumbs;
        }
        for (int i = 0; i < thumbsArray.Length; i++)
        {
            GameObject ThumbContainer = Instantiate(thumbContainer, transform);
            ThumbContainer.name = thumbsArray[i].name;
            ThumbContainer.GetComponent<thumbContainer>().videoThumb.sprite = thumbsArray[i];
            ThumbContainer.GetComponent<Button>().onClick.AddListener(delegate
            {
                OnThumbClick();
            });
            // Path is DEFAULT_PATH/<name without hyphens>/<category><text after first hyphen>.mp4,
            // e.g. sprite "L1-3" in category Video gives DEFAULT_PATH/L13/Video3.mp4; sprite names
            // must contain a hyphen for Split(...)[1].
            if (!File.Exists(MainSettings.Instance.DEFAULT_PATH + "/" + thumbsArray[i].name.Replace("-", "") + "/" + VideoControllersScript.videoCategory + thumbsArray[i].name.Split('-')[1] + ".mp4"))
            {
                ThumbContainer.GetComponent<thumbContainer>().videoThumb.color = new Color32(255, 255, 255, 150); //all videos, which are not downloaded have other color and are not interactable
                ThumbContainer.GetComponent<Button>().interactable = false;
            }
            else
            {
                downloadedVideos.Add(thumbsArray[i].name); //add to list of downloaded videos
            }
        }

        if (downloadedVideos.Count != 0)
        {
            // current playing video is 1st video in the list if any of videos is downloaded
            currentPlayingVideoNumber = 0;
        }
        VideoControllersScript.Instance.SetVideoPlayer();
    }

    private void OnThumbClick()
    {
        for (int i = 0; i < downloadedVideos.Count; i++)
        {
            // Containers are named after their sprite, so the selected button's name matches a
            // downloadedVideos entry; if none matches, the current index is left unchanged.
            if (downloadedVideos[i] == EventSystem.current.currentSelectedGameObject.name)
            {
                currentPlayingVideoNumber = i; //check, if clicked video is downloaded (to prevent bugs or hacks)
                break;
            }
        }
        VideoControllersScript.Instance.SetVideoPlayer();
    }
}
