/*
 * Toggles the subtitle text and its background together on click, leaving the button interactable
 * only while subtitles are hidden. Start flips the text's enabled state once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SubsSwitch : MonoBehaviour, IPointerClickHandler
{
    public Text subsText;
    public GameObject subsBack;

    public void OnPointerClick(PointerEventData eventData)
    {
        subsText.enabled = !subsText.isActiveAndEnabled;
        subsBack.SetActive(subsText.isActiveAndEnabled);
        GetComponent<Button>().interactable = !subsText.isActiveAndEnabled;
    }

    void Start()
    {
        subsText.enabled = !subsText.isActiveAndEnabled;
        subsBack.SetActive(subsText.isActiveAndEnabled);
    }
}
