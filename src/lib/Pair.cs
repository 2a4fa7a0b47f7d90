/*
 * A clickable pair of singles. A click, or a direct call to CancelPair, sends each child back to
 * the object four parents up, where it moves to its startPosition and returns to unit scale. The
 * pair is then deactivated and DestroyPairEvent is dispatched before the pair is destroyed.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace lib {
	public class Pair : MonoBehaviour, IPointerClickHandler {

		Transform aSingle;
		DestroyPairEvent destroyPairEvent = new DestroyPairEvent();

		public bool IsCorrect;

		private void Awake() {
			// Starts disabled. PairContainer enables only incorrect pairs once they are in the
			// tray.
			enabled = false;
			IsCorrect = false;
		}

		public void OnPointerClick(PointerEventData eventData) {
			CancelPair();
		}

		public virtual void CancelPair() {
			IsCorrect = false;
			// Re-parenting removes child 0 each time, so the loop ends when every single has left.
			while (transform.childCount != 0) {
				aSingle = transform.GetChild (0);
				aSingle.SetParent (transform.parent.parent.parent.parent);
				aSingle.GetComponent<Single> ().ResetEffect ();
				aSingle.SetAsLastSibling ();
				iTween.MoveTo(aSingle.gameObject, iTween.Hash("position", aSingle.GetComponent<Single>().startPosition, "time", 0.5f, "islocal", true));
				iTween.ScaleTo(aSingle.gameObject, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.5f, "islocal", true, "onComplete", "OnCompleteScaleTween", "onCompleteTarget", aSingle.gameObject));
			}
			// Deactivating before dispatching lets CreateNewPair tell that this was currentPair.
			gameObject.SetActive(false);
			destroyPairEvent.target = gameObject;
			EventManager.Instance.Dispatch (destroyPairEvent);
			Destroy (gameObject);
		}


	}
}
