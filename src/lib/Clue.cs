/*
 * A clue card that starts hidden and non-clickable and listens for number clicks. It shows itself
 * with a scale-in animation only when the clicked number's text equals its number label, the first
 * child of its second child, and hides on any other number. Clicking the card hides it and raises
 * CrossPanelEvent, and releasing the pointer raises that event as well.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace lib
{
	public class Clue : MonoBehaviour, IPointerClickHandler, IPointerUpHandler
	{
		private CrossPanelEvent crossPanelEvent = new CrossPanelEvent();

		void Awake()
		{
			gameObject.GetComponent<CanvasGroup>().alpha = 0f;
			gameObject.GetComponent<CanvasGroup>().blocksRaycasts = false;
		}

		void OnEnable()
		{
			EventManager.Instance.AddListener<NumClickEvent>(SetClue);
		}

		void OnDisable()
		{
			EventManager.Instance.RemoveListener<NumClickEvent>(SetClue);
		}

		void SetClue(NumClickEvent e)
		{
			gameObject.GetComponent<CanvasGroup>().alpha = 0f;
			gameObject.GetComponent<CanvasGroup>().blocksRaycasts = false;
			// The scale is reset to 1 first, so ScaleFrom always animates from zero back up to
			// full size.
			gameObject.transform.localScale = new Vector3(1, 1, 1);

			// The number is compared as text, so number 3 matches a label reading "3".
			if (e.number.ToString() == transform.GetChild(1).transform.GetChild(0).GetComponent<Text>().text)
			{
				gameObject.GetComponent<CanvasGroup>().alpha = 1f;
				gameObject.GetComponent<CanvasGroup>().blocksRaycasts = true;
				iTween.ScaleFrom(gameObject, iTween.Hash("scale", new Vector3(0, 0, 0), "time", 1f));
			}
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			eventData.pointerPress.GetComponent<CanvasGroup>().alpha = 0f;
			eventData.pointerPress.GetComponent<CanvasGroup>().blocksRaycasts = false;
			EventManager.Instance.Dispatch(crossPanelEvent);
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			EventManager.Instance.Dispatch(crossPanelEvent);
		}

	}
}
