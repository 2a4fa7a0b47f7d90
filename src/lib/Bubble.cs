/*
 * Clickable bubble for the wheel activity. Awake records where the bubble starts, and a click
 * sends a MakePairEvent naming this object, which MatchWheel handles. TweenBubble shows a hidden,
 * unpaired bubble by growing it from nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace lib
{
	public class Bubble : MonoBehaviour, IPointerClickHandler {
		MakePairEvent wheelPairEvent = new MakePairEvent();
		public int pairId;
		public bool paired { get; set; }
		public Vector3 startPosition { get; set; }
		public Vector3 startScale { get; set; }
		public Quaternion startRotation { get; set; }

		public Transform startParent { get; set; }

		void Awake() {
			startParent = transform.parent;
			startPosition = transform.localPosition;
			startScale = transform.localScale;
			startRotation = transform.localRotation;
			paired = false;
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			wheelPairEvent.target = gameObject;
			EventManager.Instance.Dispatch (wheelPairEvent);
		}

		/// <summary>
		/// Does nothing once paired. Otherwise it activates the given object and grows it from zero
		/// to 1.1 scale over one second. It scales the object passed in, but the `enabled` flag it
		/// sets is on this component.
		/// </summary>
		public void TweenBubble(GameObject bubble) {
			if (!paired) {
				bubble.SetActive (true);
				enabled = true;
				bubble.transform.localScale = new Vector3 (0, 0, 0);

				iTween.ScaleTo (bubble, iTween.Hash ("scale", new Vector3 (1.1f, 1.1f, 1.1f), "time", 1f, "islocal", true));
			}
		}
	}
}
