using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Plays the over sound on pointer enter, exit and down, so every hover change and press is
/// audible.
/// </summary>
public class MouseButtonsHover : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler , IPointerDownHandler
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        AudioManager.MyVars.MyOverSoundPlay();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        AudioManager.MyVars.MyOverSoundPlay();
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        print("pointer down");
        AudioManager.MyVars.MyOverSoundPlay();
    }


}
