/*
 * Slides a top bar, an optional control bar and, while video is full screen, a video control bar
 * between shown and hidden local positions with 1.5-second iTween moves. The bars start shown and
 * hide timeToHide seconds after Start; each click on this object toggles them and restarts that
 * countdown, and other scripts can call show or hide through the static Instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.XR;

public class BarController : MonoBehaviour, IPointerClickHandler
{
    public static BarController Instance;

    public GameObject topBar;
    public GameObject controlBar;
    public GameObject controlBarVideoPlayer;


    [Range(0, 10)][Space(20)] public float timeToHide = 3;
    private bool isVisible = true;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        StartCoroutine(hidePanels());
    }

    private IEnumerator hidePanels()
    {
        yield return new WaitForSeconds(timeToHide);
        hide();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!isVisible)
        {
            show();
        }
        else
        {
            hide();
        }
        // Cancels the pending auto-hide so a click that shows the bars is not undone by an older
        // timer, then starts a fresh countdown.
        StopAllCoroutines();
        StartCoroutine(hidePanels());
    }

    public void show()
    {

        // Targets differ on one axis only: top bar y 457 shown vs 640 hidden, control bar x 893 vs
        // 1055, video bar y -428.5 vs -664.
        iTween.MoveTo(topBar, iTween.Hash("position", new Vector3(24f, 457f, 0), "islocal", true, "time", 1.5f));
        if (controlBar != null)
        {
            iTween.MoveTo(controlBar, iTween.Hash("position", new Vector3(893f, -46f, 0), "islocal", true, "time", 1.5f));
        }
        if (controlBarVideoPlayer != null && VideoControllersScript.Instance.isFullScreen == true)
        {
            iTween.MoveTo(controlBarVideoPlayer, iTween.Hash("position", new Vector3(0f, -428.5f, 0), "islocal", true, "time", 1.5f));
        }
        isVisible = true;
    }

    public void hide()
    {
        iTween.MoveTo(topBar, iTween.Hash("position", new Vector3(24f, 640f, 0), "islocal", true, "time", 1.5f));
        if (controlBar != null)
        {
            iTween.MoveTo(controlBar, iTween.Hash("position", new Vector3(1055f, -46f, 0), "islocal", true, "time", 1.5f));
        }
        if (controlBarVideoPlayer != null && VideoControllersScript.Instance.isFullScreen == true)
        {
            iTween.MoveTo(controlBarVideoPlayer, iTween.Hash("position", new Vector3(0f, -664f, 0), "islocal", true, "time", 1.5f));
        }
        isVisible = false;
    }

    private void OnDestroy()
    {
        if (iTween.Count() > 0)
        {
            iTween.Stop();
        }
    }

}
