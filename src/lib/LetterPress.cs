using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
namespace lib
{
	/// <summary>
	/// Attached to each letter in grid
	/// Used for Letter coloring
	/// grid position used for calculations
	/// </summary>
	public class LetterPress : MonoBehaviour, IPointerEnterHandler
	{
		private SelectionEvent selectionEvent = new SelectionEvent();
		public Vector2 gridPos{ get; set; }
		public bool colored;
		public Sprite selected;
		public Sprite normal;

		/// <summary>
		/// Resets the colored flag
		/// </summary>
		void Awake ()
		{
			colored = false;
		}

		/// <summary>
		/// Dispatches selection event with target on pointer enter
		/// </summary>
		/// <param name="eventData">Event data.</param>
		public void OnPointerEnter (PointerEventData eventData)
		{
			// Reports the letter under the pointer; the listener decides whether this extends a
			// selection.
			selectionEvent.target = eventData.pointerEnter.gameObject;
			EventManager.Instance.Dispatch(selectionEvent);
		}
	}
}
