using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
//to pop up image whenever you hover a thingie, a nice little tooltip
public class OverTeleport : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public GameObject MyOnOverImage;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// The image is activated before its half-second fade-in starts so the fade can be seen.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        print("It's me: " + this.name);
        MyOnOverImage.SetActive(true);
        MyOnOverImage.transform.GetComponent<CanvasGroup>().DOFade(1, 0.5f);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        print("It's me: " + this.name);
         // A zero-duration fade resets alpha so the next enter fades in from transparent.
         MyOnOverImage.transform.GetComponent<CanvasGroup>().DOFade(0f, 0f);
         MyOnOverImage.SetActive(false);
    }

}
