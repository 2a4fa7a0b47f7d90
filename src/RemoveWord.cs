/*
 * On click, asks the linked WritePanel to remove a word; the click sound is dispatched only while
 * this object's Button is interactable, but removal runs regardless.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using lib;

public class RemoveWord : MonoBehaviour, IPointerClickHandler
{
    public WritePanel writePanel;
    public AudioClip clickSound;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (GetComponent<Button>().interactable == true)
        {
            EventManager.Instance.Dispatch(new SoundClipEvent() { audioClip = clickSound });
        }
        writePanel.removeWord();
    }
}
