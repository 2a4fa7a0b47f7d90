/*
 * Pressing the slider makes ProgressHandler seek the video to the slider value and restart
 * subtitles.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class OnSliderChangePosition : MonoBehaviour, IPointerDownHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        ProgressHandler.Instance.OnSliderValueChange();
    }
}
