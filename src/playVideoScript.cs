/*
 * Play button: starts the UMP player, hides itself and shows the linked pause button, mirroring
 * pauseVideoScript.
 */
using UnityEngine;
using UnityEngine.UI;

public class playVideoScript : MonoBehaviour
{
    public GameObject myVideoPlayer;
    public Button pauseBtn;
    Button btn;

    void Start()
    {
        btn = GetComponent<Button>();
        btn.onClick.AddListener(OnPlayClick);

    }

    private void OnPlayClick()
    {
        myVideoPlayer.GetComponent<UMP.UniversalMediaPlayer>().Play();
        btn.gameObject.SetActive(false);
        pauseBtn.gameObject.SetActive(true);
    }
}
