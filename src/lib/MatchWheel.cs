/*
 * Pairs the current wing of a rotating wheel with one bubble at a time. RotateWheelEvent sets
 * currentWing, and each bubble click joins that wing and the bubble in a new pair, unless the wing
 * is already paired. Bubbles start hidden and only the first is shown. Pairing removes the bubble
 * from ActivityObjects, and after a delay a random remaining bubble is revealed. UnpairEvent puts
 * a bubble back. Checks compare the wing's pairId with the bubble's.
 */
using UnityEngine;
using System.Collections;

namespace lib
{
	public class MatchWheel : Match
	{

		GameObject currentWing;

		public override void Start() {
			// Match.Start is replaced, so the scene data and check button that Update and OnDestroy use are found here.
			SD = FindObjectOfType(typeof(SceneData)) as SceneData;
			activityData = SD.activityData;
			checkButton = GameObject.Find("CheckButton").GetComponent<UnityEngine.UI.Button>();
			// The total score is the bubble count at start; five bubbles give a total of 5.
			// ActivityObjects must not be empty, because index 0 is shown next.
			activityData.totalScore = ActivityObjects.Count;
			updateScore ();
			ActivityObjects.ForEach (Deactivate);
			ActivityObjects [0].GetComponent<Bubble> ().TweenBubble (ActivityObjects [0]);
			if (currentPair && currentPair.transform.childCount > 0) {
				currentPair.transform.GetChild (0).SetParent (currentPair.transform.parent);
			}
			if(currentPair && currentPair.transform.childCount == 0) {
				currentPair.GetComponent<PairWheel>().CancelPair();
			}
			if (!currentPair) {
				currentPair = Instantiate (prefabPair); 
			}
		}

		public override void OnRestart(RestartEvent e) {
			// The wheel has no singles to reset and reshuffle: restart cancels every pair.
			if (iTween.Count()==0) {
				// The copy is cancelled rather than listOfPairs itself, because each cancel
				// changes listOfPairs.
				tempList = new System.Collections.Generic.List<GameObject> (listOfPairs);
				tempList.ForEach(clearPair);
			}
		}

		private void Deactivate(GameObject bubble) {
			bubble.SetActive (false);
		}

		public override void checkPairs(GameObject pair) {
			// Child 0 must be the wing and child 1 the bubble, which is the order MakePair parents
			// them in. A mismatch is queued for cancelling after the loop.
			if(pair.transform.GetChild(0).GetComponent<Wing>().pairId == pair.transform.GetChild(1).GetComponent<Bubble>().pairId) {
				pair.GetComponent<PairWheel>().IsCorrect = true;
				pair.GetComponent<PairWheel>().enabled = false;
				pair.GetComponent<UnityEngine.UI.Image> ().color = new UnityEngine.Color32 (200, 255, 65, 255);
				activityData.score++;
			} else {
				
				//RESTABLECER
				tempList.Add (pair);
			}
		}

		public override void MakePair(MakePairEvent e) {
			// currentWing must have been set by a RotateWheelEvent before any click. If the wing
			// is already paired, the bubble shakes instead.
			if(!currentWing.GetComponent<Wing>().paired) {
				// The next bubble is revealed only when another one will be left. With two
				// bubbles, readyPair removes the clicked one and, after 0.7 s, index 0 of the
				// single remaining entry is shown. With one bubble, nothing is revealed.
				if (ActivityObjects.Count > 1) {
					StartCoroutine(DelayBubble(e.target));
				}
				currentPair.transform.SetParent(e.target.transform.parent);
				currentPair.transform.localPosition = e.target.transform.localPosition;
				currentWing.transform.SetParent(currentPair.transform);
				e.target.transform.SetParent(currentPair.transform);
				currentPair.transform.localScale = new Vector3(1,1,1);
				readyPair (currentPair);
				currentWing.GetComponent<Wing>().paired = true;
				e.target.GetComponent<Bubble>().paired = true;
				// A fresh pair object is ready for the next wing and bubble.
				currentPair = Instantiate(prefabPair);
			} else {
				iTween.ShakePosition(e.target, iTween.Hash("x", 20.3f, "time", 0.5f));
			}
		}

		private IEnumerator DelayBubble(GameObject bubble) {
			yield return new WaitForSeconds(0.7f);
			// The upper bound is exclusive, so any remaining bubble can be picked.
			int random = Random.Range (0, ActivityObjects.Count);
			// TweenBubble does nothing if the bubble it picks is already paired.
			ActivityObjects [random].GetComponent<Bubble> ().TweenBubble (ActivityObjects [random]);
		}


		/// <summary>
		/// Stops the bubble's grow tween, fixes it at unit scale and takes it out of
		/// ActivityObjects. The wing is tinted and has its rotation and scale reset. The pair's
		/// alpha is forced to 255 before it is grown from zero, and its completion then sends it to
		/// the tray.
		/// </summary>
		public override void readyPair(GameObject currentPair){
			foreach(Transform item in currentPair.transform){
				if (item.GetComponent<Bubble> ()){
					// turn OFF bubble
					item.transform.localScale = new Vector3(1,1,1);
					iTween.Stop (item.gameObject);
					item.GetComponent<Bubble> ().enabled = false;
					ActivityObjects.Remove (item.gameObject);
				}
				if (item.GetComponent<Wing> ()) {
					item.GetComponent<UnityEngine.UI.Image> ().color = new UnityEngine.Color32 (200, 70, 60, 255);
					item.transform.localRotation = Quaternion.Euler (0, 0, 0);
					item.transform.localScale = new Vector3 (1, 1, 1);
				}
			}
			currentPair.transform.localPosition = new Vector3 (0f, 0f, 0f);
			Color32 tempColor = currentPair.GetComponent<UnityEngine.UI.Image> ().color;
			currentPair.GetComponent<UnityEngine.UI.Image> ().color = new Color32 (tempColor.r, tempColor.g, tempColor.b, 255);
			listOfPairs.Add(currentPair);
			iTween.ScaleFrom(currentPair, iTween.Hash("scale", new Vector3 (0f, 0f, 0f), "time", 0.5f, "onComplete", "OnCompleteScale", "onCompleteTarget", gameObject, "onCompleteParams", currentPair,
				"onUpdate", "OnUpdateScale", "onUpdateTarget", gameObject, "onUpdateParams", currentPair));
		}

		public override void OnCompleteScale(GameObject currentPair){
			base.OnCompleteScale (currentPair);
		}

		public override void OnUpdateScale(GameObject currentPair ){
			base.OnUpdateScale (currentPair);
		}

		public override void OnEnable() {
			base.OnEnable ();
			EventManager.Instance.AddListener<RotateWheelEvent> (onRotate);
			EventManager.Instance.AddListener<UnpairEvent> (onUnpair);
		}

		public override void OnDisable() {
			base.OnDisable ();
			EventManager.Instance.RemoveListener<RotateWheelEvent> (onRotate);
			EventManager.Instance.RemoveListener<UnpairEvent> (onUnpair);
		}

		private void onUnpair(UnpairEvent e) {
			// The bubble becomes available again and its old pair stops being tracked.
			ActivityObjects.Add (e.target);
			listOfPairs.Remove (e.parent);
			// When this is the only bubble, no delayed reveal was started for it, because the last
			// pairing had a count of 1. It is shown here instead.
			if (ActivityObjects.Count == 1) {
				e.target.GetComponent<Bubble> ().TweenBubble (e.target);
			}
		}

		private void onRotate(RotateWheelEvent e) {
			currentWing = e.currentWing;
		}



	}
}
