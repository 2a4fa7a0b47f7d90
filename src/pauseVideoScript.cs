/*
 * Pause button: pauses the UMP player, hides itself and shows the linked play button, so only one
 * of the pair is visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class pauseVideoScript : MonoBehaviour
{
    private Button btn;
    public Button playBtn;
    public GameObject myVideoPlayer;

    void Start()
    {
        btn = GetComponent<Button>();
        btn.onClick.AddListener(OnPauseClick);

    }

    private void OnPauseClick()
    {
        btn.gameObject.SetActive(false);
        playBtn.gameObject.SetActive(true);
        myVideoPlayer.GetComponent<UMP.UniversalMediaPlayer>().Pause();
    }
}
