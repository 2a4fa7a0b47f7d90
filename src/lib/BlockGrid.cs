/*
 * Turns off the CanvasGroup's raycast blocking on press and restores it on release, dispatching
 * one reused PointerEvent whose pointerDown flag records which happened.
 */
using UnityEngine;
using UnityEngine.EventSystems;
namespace lib
{
	public class BlockGrid : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

		private PointerEvent pointerEvent = new PointerEvent();

		public void OnPointerDown(PointerEventData eventData)
		{
			GetComponent<CanvasGroup>().blocksRaycasts = false;
			pointerEvent.pointerDown = true;
			EventManager.Instance.Dispatch(pointerEvent);

		}

		public void OnPointerUp(PointerEventData eventData)
		{
			GetComponent<CanvasGroup>().blocksRaycasts = true;
			pointerEvent.pointerDown = false;
			EventManager.Instance.Dispatch(pointerEvent);
		}
	}
}
