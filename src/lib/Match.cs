/*
 * Runs a matching activity in which singles are clicked two at a time into a pair object.
 * currentPair is the pair being filled. A full pair is added to listOfPairs and grown into view;
 * when that finishes, an AddToEvent sends it to the tray. Start loads saved correct pair ids,
 * shuffles the other singles into place and rebuilds the saved pairs directly in pairContainer.
 * Check scores each pair by comparing the pairId of its two children, saves the ids of correct
 * pairs in the tray and cancels the wrong ones. A DestroyPairEvent removes a cancelled pair from
 * listOfPairs and, if needed, replaces currentPair.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace lib
{	
	public class Match : MainManager {

		public GameObject prefabPair;
		public Color32 correctColor;
		public GameObject currentPair { get; set; }
		public List<GameObject> listOfPairs = new List<GameObject>();
		public List<Vector3> positionList = new List<Vector3>();
		public GameObject pairContainer;
		public Button restartButton { get; set; }
		public Button checkButton { get; set; }
		public List<GameObject> tempList { get; set; }

		public SceneData SD;

		AddToEvent addToEvent = new AddToEvent();
		MatchSave Save = new MatchSave();

		// pre calculate: where the final position
		// in shuffle lerp from initial to final position

		public override void Start() {
			
			SD = FindObjectOfType(typeof(SceneData)) as SceneData;
			activityData = SD.activityData;

			// Loading must come before SetAll, because InitPositions leaves in place any single
			// whose pairId is already saved as correct.
			SaveLoadManager.Instance.Load<MatchSave>(SD.lessonID + SD.sceneID, Save);

			base.Start();
			checkButton = GameObject.Find("CheckButton").GetComponent<Button>();
			// SetAll runs before LoadActivity because it makes sure currentPair exists, and
			// MakeLoadedPair reads currentPair straight away.
			SetAll();
			LoadActivity();
		}

		private void LoadActivity() {
			Save.correctPairID.ForEach(createPairs);
		}

		/// <summary>
		/// Every single with the saved id goes through MakeLoadedPair. For saved ids [3, 5], the
		/// two singles with id 3 fill and finish one pair. The first single with id 5 then finds
		/// that pair full and starts a new one.
		/// </summary>
		private void createPairs(int pairID) {
			foreach(GameObject single in ActivityObjects) {
				if(pairID == single.GetComponent<Single>().pairId) {
					MakeLoadedPair(single);
				}
			}
		}


		/// <summary>
		/// Same steps as MakePair, except that the primary check, the reveal tweens and the grow
		/// animation are left out, so saved pairs appear at once.
		/// </summary>
		public virtual void  MakeLoadedPair(GameObject single) {
			if (currentPair.transform.childCount < 2) {
				if (single.transform.IsChildOf (currentPair.transform)) {

					// The single is already in the pair, so it goes back to the pair's parent,
					// which is where its siblings live. Its reveal child is restored to fully
					// shown.
					single.transform.SetParent (single.transform.parent.parent);
					single.GetComponent<Single> ().selected = false;
					if (single.GetComponent<Single>().fillEffect) {
						single.transform.GetChild (1).GetComponent<Image> ().fillAmount = 1;
					}
					if (single.GetComponent<Single>().alphaEffect) {
						single.transform.GetChild (1).GetComponent<CanvasGroup> ().alpha = 1;
					}
					if (single.GetComponent<Single>().rotateEffect) {
						single.transform.GetChild (1).transform.eulerAngles = Vector3.zero;
					}
				} else {
					SetSingleIn (single);
					if (currentPair.transform.childCount == 2) {
						readyLoadedPair (currentPair);
					}
				}
			} else {
				// The current pair already holds two singles, so a fresh pair is started with this
				// single.
				currentPair = Instantiate(prefabPair);
				SetSingleIn (single);
			}
		}

		/// <summary>
		/// Disables both singles so they stop reacting to the pointer, then places the pair
		/// straight into the tray at the tray's scale, already marked correct.
		/// </summary>
		public virtual void readyLoadedPair(GameObject currentPair){
			foreach(Transform single in currentPair.transform){
				single.GetComponent<Single> ().enabled = false;
			}

			Color32 tempColor = currentPair.GetComponent<Image> ().color;
			currentPair.GetComponent<Image> ().color = new Color32 (tempColor.r, tempColor.g, tempColor.b, tempColor.a);
			listOfPairs.Add(currentPair);
			// The scale comes from the PairContainer two parents above pairContainer. With the
			// default of 0.7, the loaded pair is set to 0.7 on every axis.
			float sc = pairContainer.transform.parent.parent.GetComponent<PairContainer>().pairScale;
			currentPair.transform.localScale = new Vector3 (sc, sc, sc);
			currentPair.GetComponent<Pair>().IsCorrect = true;

			// Keeping the Pair disabled means PairContainer never re-enables it, so a click cannot
			// cancel a loaded correct pair.
			currentPair.GetComponent<Pair>().enabled = false;

			currentPair.GetComponent<Image> ().color = correctColor;
			currentPair.transform.SetParent(pairContainer.transform);
		}

		private void SetAll() {

			// Every single returns to its initPosition, and that position is collected. shuffle
			// then hands each single a different collected position.
			foreach (GameObject single in ActivityObjects) {
				single.transform.localPosition = single.GetComponent<Single> ().initPosition;
				positionList.Add (single.transform.localPosition);
			}
			shuffle ();
			InitPositions ();
				
			// A half-filled current pair gives its single back to the pair's parent. The pair is
			// then empty, so the next check cancels it.
			if (currentPair && currentPair.transform.childCount > 0) {
				currentPair.transform.GetChild (0).SetParent(currentPair.transform.parent);
			}
			if(currentPair && currentPair.transform.childCount == 0) {
				// CancelPair deactivates the pair and fires DestroyPairEvent, so CreateNewPair
				// replaces currentPair before the object is destroyed.
				currentPair.GetComponent<Pair>().CancelPair();
			}
			if (!currentPair) {
				currentPair = Instantiate (prefabPair); 
			}
		}

		public override void OnCheck(CheckEvent e) {
			// Checking is ignored while any tween is running, so pairs are never scored in the
			// middle of a move.
			if (iTween.Count()==0) {
				tempList = new List<GameObject> ();
				activityData.score = 0;
				listOfPairs.ForEach(checkPairs);
				// The saved ids are rebuilt from scratch on every check, so a pair that was
				// cancelled is not kept.
				Save.correctPairID.Clear ();
				SavePairs ();
				updateScore();
				// Wrong pairs are cancelled only after the ForEach over listOfPairs ends. Each
				// cancel removes a pair from listOfPairs through CreateNewPair, and doing it
				// inside the loop would change the list while it is being walked.
				tempList.ForEach(clearPair);
			}

		}

		private void Update() {
			
			// Follows the same no-running-tweens rule that OnCheck and OnRestart use.
			checkButton.enabled = iTween.Count()==0;
		}

		private void SavePairs() {

			// Only pairs that have reached the tray are saved. The id comes from child 0, which
			// SetSingleIn keeps as the primary single.
			foreach(Transform pair in pairContainer.transform) {
				if(pair.GetComponent<Pair>().IsCorrect) {
					Save.correctPairID.Add (pair.transform.GetChild (0).GetComponent<Single> ().pairId);
				}
			}
		}

		public void clearPair(GameObject pair) {
			pair.GetComponent<Pair>().CancelPair();
		}

		/// <summary>
		/// Expects exactly two children. A match scores one point and locks the pair. A mismatch is
		/// queued in tempList so OnCheck can cancel it after the loop.
		/// </summary>
		public virtual void checkPairs(GameObject pair) {
			if(pair.transform.GetChild(0).GetComponent<Single>().pairId == pair.transform.GetChild(1).GetComponent<Single>().pairId) {

				pair.GetComponent<Pair>().IsCorrect = true;
				pair.GetComponent<Pair>().enabled = false;
				pair.GetComponent<Image> ().color = correctColor;
				activityData.score++;
			
			} else {
				
				//RESTABLECER
				tempList.Add (pair);
			}


		}

		/// <summary>
		/// Restores every reveal effect, copies all pairs into tempList and cancels them, then
		/// reshuffles through SetAll. The copy is needed because each cancel removes its pair from
		/// listOfPairs.
		/// </summary>
		public override void OnRestart (RestartEvent e){
			if (iTween.Count()==0) {
				Save.correctPairID.Clear ();
				tempList = new List<GameObject> ();
				
				ActivityObjects.ForEach(resetSingle);
				listOfPairs.ForEach(addForClear);

				tempList.ForEach(clearPair);
				SetAll ();
			}

		}

		void resetSingle(GameObject single){
			single.GetComponent<Single> ().ResetEffect ();
		}

		public void addForClear(GameObject pair){
			tempList.Add (pair);
		}

		/// <summary>
		/// There are three cases. Clicking a single that is already in currentPair takes it back
		/// out. When currentPair is full, a new pair is started with the target. Otherwise the
		/// target joins the pair unless it has the same primary flag as the single already there.
		/// For example, with primary A in the pair, clicking primary B shakes B, while clicking
		/// non-primary C completes the pair and calls readyPair.
		/// </summary>
		public virtual void MakePair(MakePairEvent e)
		{	
			if (currentPair.transform.childCount < 2) {
				if (e.target.transform.IsChildOf (currentPair.transform)) {
					
					e.target.transform.SetParent (e.target.transform.parent.parent);
					e.target.GetComponent<Single> ().selected = false;
					if (e.target.GetComponent<Single>().fillEffect) {
						e.target.transform.GetChild (1).GetComponent<Image> ().fillAmount = 1;
					}
					if (e.target.GetComponent<Single>().alphaEffect) {
						e.target.transform.GetChild (1).GetComponent<CanvasGroup> ().alpha = 1;
					}
					if (e.target.GetComponent<Single>().rotateEffect) {
						e.target.transform.GetChild (1).transform.eulerAngles = Vector3.zero;
					}
					return;
				} else {
					if((currentPair.transform.childCount == 1 && e.target.GetComponent<Single>().primary &&  currentPair.transform.GetChild(0).GetComponent<Single>().primary) ||
						(currentPair.transform.childCount == 1 && !e.target.GetComponent<Single>().primary && !currentPair.transform.GetChild(0).GetComponent<Single>().primary)){
						iTween.ShakePosition(e.target, iTween.Hash("x", 8.3f, "time", 0.5));
					}else{
						SetSingleIn (e.target);
					}

					if (currentPair.transform.childCount == 2) {
						readyPair (currentPair);
					}
				}
				
			} else {
				currentPair = Instantiate(prefabPair);
				SetSingleIn (e.target);
			}
		}

		/// <summary>
		/// Moves the pair to the target's spot in the target's parent, then puts the target inside
		/// it. The target is reset to unit scale and its reveal child, index 1, is hidden: fill 0,
		/// alpha 0, y rotation 90.
		/// </summary>
		private void SetSingleIn(GameObject target){
			
			currentPair.transform.SetParent(target.transform.parent);

			currentPair.transform.localPosition = target.transform.localPosition;
			currentPair.transform.localScale = new Vector3 (1,1,1);

			target.transform.SetParent(currentPair.transform);
			if (target.GetComponent<Single> ().primary) {
				// A primary single is kept as child 0, which SavePairs relies on.
				target.transform.SetAsFirstSibling ();
			}

			// The last sibling is drawn on top in UI order, so the pair shows above the other
			// singles.
			currentPair.transform.SetAsLastSibling();
			target.GetComponent<Single> ().selected = true;
			if (target.GetComponent<Single>().fillEffect) {
				target.transform.GetChild (1).GetComponent<Image> ().fillAmount = 0;
			}
			if (target.GetComponent<Single>().alphaEffect) {
				target.transform.GetChild (1).GetComponent<CanvasGroup> ().alpha = 0;
			}
			if (target.GetComponent<Single>().rotateEffect) {
				target.transform.GetChild (1).transform.eulerAngles = new Vector3 (target.transform.GetChild (1).eulerAngles.x, 90f, target.transform.GetChild (1).eulerAngles.z);
			}
		}

		/// <summary>
		/// Fades the reveal effects back in, disables both singles and centres the pair at local
		/// zero. It then registers the pair and grows it from zero over 0.5 s. iTween calls
		/// OnUpdateScale each frame to keep the pair on top, and OnCompleteScale when it is done.
		/// </summary>
		public virtual void readyPair(GameObject currentPair){
			foreach(Transform single in currentPair.transform){
				
				if (single.GetComponent<Single> ().fillEffect) {
					single.GetComponent<Single> ().FillAmountEffect (0);
				}
				if(single.GetComponent<Single>().alphaEffect){
					single.GetComponent<Single> ().AlphaOverEffect (0);
				}
				single.GetComponent<Single>().enabled = false;
			}

			currentPair.transform.localPosition = new Vector3 (0f,0f,0f);
			Color32 tempColor = currentPair.GetComponent<Image> ().color;
			currentPair.GetComponent<Image> ().color = new Color32 (tempColor.r, tempColor.g, tempColor.b, tempColor.a);
			listOfPairs.Add(currentPair);
			iTween.ScaleFrom(currentPair, iTween.Hash("scale", new Vector3 (0f, 0f, 0f), "time", 0.5f, "onComplete", "OnCompleteScale", "onCompleteTarget", gameObject, "onCompleteParams", currentPair,
			"onUpdate", "OnUpdateScale", "onUpdateTarget", gameObject, "onUpdateParams", currentPair));

		}

		public virtual void OnCompleteScale(GameObject currentPair){
			// PairContainer handles this event and moves the pair into the tray.
			addToEvent.target = currentPair;
			EventManager.Instance.Dispatch (addToEvent);
		}

		public virtual void OnUpdateScale(GameObject currentPair){
			currentPair.transform.SetAsLastSibling ();
		}

		/// <summary>
		/// A new currentPair is made only when the cancelled pair was the current one. CancelPair
		/// deactivates a pair before dispatching, which is why activeSelf tells the two cases
		/// apart.
		/// </summary>
		private void CreateNewPair(DestroyPairEvent e) {
			listOfPairs.Remove(e.target);
			if (!currentPair.activeSelf) {
				currentPair = Instantiate (prefabPair);
				currentPair.SetActive (true);
			}
		}

		public override void OnEnable() {
			base.OnEnable ();
			// Each listener added here is removed in OnDisable, which keeps handlers from building
			// up across enable cycles.
			EventManager.Instance.AddListener<MakePairEvent> (MakePair);
			EventManager.Instance.AddListener<DestroyPairEvent> (CreateNewPair);
		}

		public override void OnDisable() {
			base.OnDisable ();
			EventManager.Instance.RemoveListener<MakePairEvent> (MakePair);
			EventManager.Instance.RemoveListener<DestroyPairEvent> (CreateNewPair);
		}

		/// <summary>
		/// Takes a random entry for each single and removes it from positionList, so no position is
		/// used twice. With three positions, the first pick is from indices 0–2, the second from
		/// 0–1, and the last single gets what remains. positionList ends empty, ready for SetAll to
		/// refill. Each single stays disabled until its move completes.
		/// </summary>
		private void shuffle() {
			foreach(GameObject single in ActivityObjects) {
				int randomIndex = Random.Range(0, positionList.Count);
				single.GetComponent<Single> ().startPosition = positionList [randomIndex];
				single.GetComponent<Single>().enabled = false;
				positionList.RemoveAt(randomIndex);
			}
		}

		private void InitPositions() {
			foreach(GameObject single in ActivityObjects) {
				// Singles whose pairId is saved as correct are left where they are, since
				// LoadActivity pairs them up.
				if(!Save.correctPairID.Contains(ActivityObjects[ActivityObjects.IndexOf(single)].GetComponent<Single>().pairId)){
					// The other singles start at local zero and move to their shuffled
					// startPosition over one second.
					single.transform.localPosition = new Vector3 (0f, 0f, 0f);

					iTween.MoveTo(single, iTween.Hash("position", single.GetComponent<Single>().startPosition, 
						"islocal", true, "time", 1f, "onComplete", "OnCompleteSuffle", "onCompleteTarget", gameObject, "onCompleteParams", single));
				}				
			}
		}

		/// <summary>
		/// iTween calls this by name when a shuffle move ends, so the single can be clicked again.
		/// </summary>
		private void OnCompleteSuffle(GameObject single) {
			single.GetComponent<Single> ().enabled = true;
		}

		private void OnDestroy() {
			// Saves under the same key that Start loaded from.
			if(SD.enableSave) {
				SaveLoadManager.Instance.Save (SD.lessonID + SD.sceneID, Save);
			}

		}





	}
}
