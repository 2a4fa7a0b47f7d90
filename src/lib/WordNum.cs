/*
 * A numbered button that dispatches a NumClickEvent with its label's number on click and a
 * CrossPanelEvent on pointer up. It listens while enabled for ColorNumEvent, which turns it green
 * on a match, and ResetNumEvent, which restores its pale color. Listeners are added in OnEnable
 * and removed in OnDisable as matching pairs.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace lib
{
    public class WordNum : MonoBehaviour, IPointerClickHandler, IPointerUpHandler
    {
        /// <summary>
        /// One event instance of each kind is created per button and reused for every dispatch.
        /// </summary>
        private NumClickEvent numClickEvent = new NumClickEvent();
        private CrossPanelEvent crossPanelEvent = new CrossPanelEvent();
        public void OnPointerClick(PointerEventData eventData)
        {
            // int.Parse throws if the label is not a plain integer.
            numClickEvent.number = int.Parse(transform.GetChild(0).GetComponent<Text>().text);
            EventManager.Instance.Dispatch(numClickEvent);
        }      
        private void OnEnable()
        {
            EventManager.Instance.AddListener<ColorNumEvent>(OnColorNum);
            EventManager.Instance.AddListener<ResetNumEvent>(OnResetNum);
        }
        private void OnDisable()
        {
            EventManager.Instance.RemoveListener<ColorNumEvent>(OnColorNum);
            EventManager.Instance.RemoveListener<ResetNumEvent>(OnResetNum);
        }
        private void OnResetNum( ResetNumEvent e)
        {
            GetComponent<Image>().color = new Color32(230, 230, 255, 255);
        }

        private void OnColorNum(ColorNumEvent e)
        {
            // The label text is compared with e.number directly, with no parsing, unlike the click
            // path.
            if(e !=null && transform.GetChild(0).GetComponent<Text>().text == e.number)
            {
                GetComponent<Image>().color = new Color32(200, 255, 180, 255);
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            EventManager.Instance.Dispatch(crossPanelEvent);
        }

    }
}
