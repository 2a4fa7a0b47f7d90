using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
namespace lib
{
	/// <summary>
	/// Attached to WordPanel
	/// Handles implementation of IBegin, Drag, IEndDrag Handlers
	/// 
	/// Creates gap on begin drag and destroys on enddrag
	/// </summary>
	public class Word : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerEnterHandler, IPointerExitHandler {

		//The word panel transform
		private Transform wordPanel;

		//The gap to pressed
		private GameObject emptyObject;


		/// <summary>
		/// Inheretence method
		/// </summary>
		/// <param name="eventData">Event data.</param>
		public void OnBeginDrag(PointerEventData eventData)
		{

			// The old parent is kept so the tile can be put back in it on end drag.
			wordPanel = transform.parent;

			// The empty placeholder has the tile's size and holds its slot in the layout during
			// the drag.
			emptyObject = new GameObject();
			emptyObject.AddComponent<RectTransform>();
			emptyObject.GetComponent<RectTransform>().sizeDelta = new Vector2(GetComponent<RectTransform>().rect.width, GetComponent<RectTransform>().rect.height);
			emptyObject.transform.SetParent(transform.parent);
			emptyObject.transform.SetSiblingIndex(transform.GetSiblingIndex());
			// The tile is lifted to the grandparent so the layout group stops positioning it while
			// it is dragged.
			transform.SetParent(transform.parent.parent);
			// Turning off raycasts on the tile lets pointer events reach the objects beneath it.
			GetComponent<CanvasGroup>().blocksRaycasts = false;
			EventManager.Instance.Dispatch(new SoundClipEvent{ audioClip = clickSound});
		
		}

		/// <summary>
		/// Inheretence method
		/// </summary>
		/// <param name="eventData">Event data.</param>
		public void OnDrag (PointerEventData eventData)
		{
			transform.position = eventData.position;
			// childCount is the "no move" sentinel; it stays unless the tile is left of some
			// child.
			int _newWordIndex = wordPanel.childCount;


			for(int i = 0; i < wordPanel.childCount; i++)
			{
				//If the position of the dragged object is lower  the one on the wordsPanel.
				if(this.transform.position.x < wordPanel.GetChild(i).position.x)
				{
					//Save the new index
					_newWordIndex = i;

					// Moving the placeholder to a higher index shifts everything after it down by
					// one, so the target index is reduced by one.
					if(emptyObject.transform.GetSiblingIndex() < _newWordIndex)
					{
						_newWordIndex--;
					}
					break;
				}

			}

			if(_newWordIndex != wordPanel.childCount)
			{
				emptyObject.transform.SetSiblingIndex(_newWordIndex);
			}

		}

		/// <summary>
		/// Inheretence method
		/// </summary>
		/// <param name="eventData">Pointer event data</param>
		public void OnEndDrag (PointerEventData eventData)
		{
			transform.SetParent(wordPanel);
			// The tile takes the placeholder's slot before the placeholder is destroyed.
			transform.SetSiblingIndex(emptyObject.transform.GetSiblingIndex());

			Destroy(emptyObject);

			GetComponent<CanvasGroup>().blocksRaycasts = true;
		}

		/// <summary>
		/// Changes color on PointerEnter
		/// </summary>
		/// <param name="eventData">Event data.</param>
		public void OnPointerEnter (PointerEventData  eventData)
		{
			// No hover colour is shown while something is being dragged.
			if(!eventData.dragging)
				GetComponent<Image> ().color = new Color32(238, 229, 229, 255);
		}

		/// <summary>
		/// Changes color on PointerExit
		/// </summary>
		/// <param name="eventData">Event data.</param>
		public void OnPointerExit (PointerEventData eventData)
		{
			GetComponent<Image> ().color = new Color32(255, 255, 255, 255); 
		}


		//Plays sound on beginDrag
		public AudioClip clickSound;

	}
}
