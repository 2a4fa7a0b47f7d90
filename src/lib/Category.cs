/*
 * Scores a sorting activity in which items are dragged into category panels. On check, each
 * panel's children are compared with the panel's PairId: matches add to the score and are colored,
 * and mismatches go to wrongList for the wrong effect. Panels that are then full and all correct
 * are locked, capped and greyed. Saved pairs are rebuilt through createPairs. Restart sends every
 * item back to its starting panel with its first text and color, and returns caps to their start
 * positions.
 */
using lib;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace lib
{
	public class Category : DragDrop
	{
		/// <summary>
		/// Holds the children collected in resetDrags so they can be reparented after the loop over
		/// the panel's children has finished.
		/// </summary>
		private List<Transform> dragsToReset = new List<Transform>();

		// ============================ Check button ============================

		public override void OnCheck(CheckEvent e)
		{
			// Score is rebuilt from zero on each check by checkPairs, one point per correctly
			// placed item.
			activityData.score = 0;
			wrongList = new List<GameObject>(); //how them check wrong

			// checkPairs must run before disableDrops, which relies on the DragCat.correct flags
			// set here.
			dropsList.ForEach(checkPairs); //check drag-drops
			dragsList.ForEach(disableDrags);	//disable all Drags

			dragsList.ForEach(findWrong); //put wrong drag in list, to run corotine with 1 time, and look nice
			wrongList.Shuffle(); //optional, but better, if not shuffle all wrong drags will show at same time
			wrongList.ForEach(wrongEffect);

			dropsList.ForEach(disableDrops);	//disable pure color if Panel is Done, with Condition!

			// The save list is emptied and then refilled from the current placement of every drag.
			Save.sentences.Clear();
			dragsList.ForEach(SavePairs);
		}
		// ============================ Load Save ============================
		protected override void LoadSentencesSave(GameObject drag)
		{
			base.LoadSentencesSave(drag);
			// After the base restores a saved drag, any panel that is now complete is locked
			// again, and the canvas is forced to update so the reparented items are laid out at
			// once.
			dropsList.ForEach(disableDrops);
			Canvas.ForceUpdateCanvases();
		}

		void disableDrops(GameObject item)
		{
			Debug.Log(item.transform.childCount);
			Debug.Log(item.GetComponent<CatPanel>().correctItems);
			// A panel counts as done only when its child count equals correctItems and every child
			// is correct. For example, with correctItems 3 and three children, one of them wrong,
			// the early return leaves the panel open.
			if (item.transform.childCount == item.GetComponent<CatPanel>().correctItems) //if Panel is Done
			{
				foreach (Transform child in item.transform)
					if (!child.GetComponent<DragCat>().correct)
						return;

				item.GetComponent<CanvasGroup>().blocksRaycasts = false;
				if (item.GetComponent<CatPanel>().cap)
					item.GetComponent<CatPanel>().cap.transform.localPosition = item.transform.localPosition;
				if (item.GetComponent<CatPanel>().colorizeChild)
					item.GetComponent<CatPanel>().GetComponent<Image>().color = new Color32(148, 148, 148, 255);
			}
		}

		// ============================ Drag Drop ============================
		protected override void createPairs(GameObject drag)
		{
			// Only drags already flagged correct are placed. Each one moves into the drop with the
			// same PairId, stops taking raycasts, is colored, and gets its changed text if one is
			// set.
			if (drag.GetComponent<Drag>().correct)
			{
				foreach (GameObject item in dropsList)
				{
					if (drag.GetComponent<Drag>().PairId == item.GetComponent<DropPanel>().PairId)
					{
						drag.transform.SetParent(item.transform);

						drag.GetComponent<CanvasGroup>().blocksRaycasts = false;
						drag.GetComponent<Image>().color = item.GetComponent<CatPanel>().colorizeChild ? item.GetComponent<CatPanel>().childColor : correctColor;
						if (!string.IsNullOrEmpty(drag.GetComponent<DragCat>().changed))
							drag.transform.GetChild(0).GetComponent<Text>().text = drag.GetComponent<DragCat>().changed;
					}

				}
			}
		}

		public override void checkPairs(GameObject item)
		{
			foreach (Transform child in item.transform)
			{
				// A child is right when its PairId equals the panel's PairId. Each right child
				// adds one point, so the score sums matches across all panels, and every other
				// child is queued in wrongList.
				if (item.transform.childCount != 0 && item.GetComponent<CatPanel>().PairId == child.GetComponent<DragCat>().PairId)
				{
					if (!string.IsNullOrEmpty(child.GetComponent<DragCat>().changed))
						child.transform.GetChild(0).GetComponent<Text>().text = child.GetComponent<DragCat>().changed;

					child.GetComponent<DragCat>().correct = true;
					child.GetComponent<Image>().color = child.transform.parent.GetComponent<CatPanel>().colorizeChild ? child.transform.parent.GetComponent<CatPanel>().childColor : correctColor;
					activityData.score++;
				}
				else
					wrongList.Add(child.gameObject);
			}
		}
		// ============================ OnComplete Effect ============================

		public override void onCompleteEffect(GameObject item)
		{
			base.onCompleteEffect(item);
			// Finished panels are locked again after the base effect, and the item gets back its
			// default color.
			dropsList.ForEach(disableDrops);
			item.GetComponent<Image>().color = item.GetComponent<DragCat>().defaultColor;
		}


		// ============================ Restart ============================
		public override void OnRestart(RestartEvent e)
		{
			base.OnRestart(e);
			dropsList.ForEach(unCapJars);
		}


		void unCapJars(GameObject jar)
		{
			if (jar.GetComponent<CatPanel>().cap)
				jar.GetComponent<CatPanel>().cap.transform.localPosition = jar.GetComponent<CatPanel>().capStartPos;
		}

		public override void resetDrags(GameObject item)
		{
			// Undoes the lock set by disableDrops: the panel's color is restored and it takes
			// raycasts again.
			item.GetComponent<Image>().color = startingColor;
			item.GetComponent<CanvasGroup>().blocksRaycasts = true;

			// Children are copied out first, because calling SetParent while looping over the
			// transform would change the set of children being looped over.
			foreach (Transform child in item.transform)
				dragsToReset.Add(child);

			foreach (Transform child in dragsToReset)
			{
				child.GetComponent<CanvasGroup>().blocksRaycasts = true;
				child.SetParent(child.GetComponent<DragCat>().startingPanel);
				child.transform.GetChild(0).GetComponent<Text>().text = child.GetComponent<DragCat>().startText;
				child.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
			}
		}
	}
}
