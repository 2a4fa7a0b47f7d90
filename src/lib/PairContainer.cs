/*
 * Tray that collects finished pairs. On an AddToEvent it moves the pair to the tray's local
 * position while shrinking it to zero. It then puts the pair first under its inner holder and
 * grows it back to unit size. Only incorrect pairs are re-enabled, so only they can be clicked
 * away. Enabling the tray sets the holder's scale to pairScale.
 */
using UnityEngine;

namespace lib {
	public class PairContainer : MonoBehaviour {
		
		public float pairScale = 0.7f;

		private void Awake() {
			// Forces the layout to be built at once so that positions are settled before pairs
			// arrive.
			UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate (GetComponent<RectTransform> ());
		}

		private void OnEnable() {
			EventManager.Instance.AddListener<AddToEvent> (addedToContainer);
			// The child that holds the pairs is set to pairScale each time the tray is enabled.
			transform.GetChild(0).GetChild(0).transform.localScale = new Vector3(pairScale, pairScale, pairScale);
				
		}

		private void OnDisable() {
			EventManager.Instance.RemoveListener<AddToEvent> (addedToContainer);
		}

		private void addedToContainer(AddToEvent e) {
			iTween.MoveTo(e.target, iTween.Hash("position", transform.localPosition, "time", 0.5f, "islocal", true,
				"onComplete", "OnCompleteMove", "onCompleteTarget", gameObject, "onCompleteParams", e.target));
			iTween.ScaleTo (e.target, iTween.Hash ("scale", new Vector3 (0f, 0f, 0f), "time", 0.5f));
		}

		public virtual void OnCompleteMove(GameObject target) {
			if (target.GetComponent<Pair> ().IsCorrect) {
				target.GetComponent<UnityEngine.UI.Image> ().color = new UnityEngine.Color32 (200, 255, 65, 255);
			}
			target.transform.SetParent (transform.GetChild (0).GetChild (0));
			// As the first sibling, the newest pair leads the holder's layout order.
			target.transform.SetAsFirstSibling ();
			iTween.ScaleTo (target, iTween.Hash ("scale", Vector3.one, "time", 0.5f, "onComplete", "OnCompleteScale", "onCompleteTarget", gameObject,
				"onCompleteParams", target));
		}

		private void OnCompleteScale(GameObject target) {
			// Correct pairs stay disabled, so a click cannot cancel them.
			if (!target.GetComponent<Pair> ().IsCorrect) {
				target.GetComponent<Pair> ().enabled = true;
			}
		}

	}
}
