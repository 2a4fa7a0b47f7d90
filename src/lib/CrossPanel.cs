/*
 * Background panel that turns any drop or click on it into a CrossPanelEvent. CrossWord answers
 * that event by deselecting the focused cell and clearing highlights.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace lib
{
    public class CrossPanel : MonoBehaviour, IDropHandler, IPointerClickHandler
    {
        private CrossPanelEvent crossPanelEvent = new CrossPanelEvent();

        public void OnDrop(PointerEventData eventData)
        {
            EventManager.Instance.Dispatch(crossPanelEvent);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            EventManager.Instance.Dispatch(crossPanelEvent);
        }
    }
}
