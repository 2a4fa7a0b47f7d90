/*
 * Picks the letters on a straight run between two grid positions and returns them ordered from
 * startPos toward endPos. ReturnObjects tests each LetterPress.gridPos against the Right, Left,
 * Top and Bottom predicates. A matching predicate also sets the shared reverse flag, which decides
 * whether the collected list is flipped. A call with no matches falls back to the last non-empty
 * selection.
 */
using UnityEngine;
using System.Collections.Generic;
namespace lib
{
	/// <summary>
	/// Grid pattern calculations
	/// compares startPos with endPos, iterating through all gameobjects in the grid to see
	/// if any of them fits to the criterias Right, Left, Top and Bottom
	/// </summary>
	public class GridPattern  {
		/// <summary>
		/// Reused across calls: ReturnObjects clears and refills it, so a caller holding this list
		/// sees it change.
		/// </summary>
		public List<GameObject> returnList = new List<GameObject>();
		/// <summary>
		/// Written by whichever predicate matched last and read only after the loop.
		/// </summary>
		private bool reverse;
		/// <summary>
		/// Copy of the latest non-empty result; null until one exists.
		/// </summary>
		private List<GameObject> lastSelection;
		/// <summary>
		/// Use this for getting the word from grid startPos to endPos
		/// </summary>
		/// <returns>The objects.</returns>
		/// <param name="ListOfObjects">List of objects.</param>
		/// <param name="startPos">Start pos.</param>
		/// <param name="endPos">End position.</param>
		public List<GameObject> ReturnObjects(List<GameObject> ListOfObjects, Vector2 startPos, Vector2 endPos)
		{
			returnList.Clear();
			for(int i = 0; i < ListOfObjects.Count; i++)
			{
				Vector2 letterPos = ListOfObjects[i].GetComponent<LetterPress>().gridPos;

				// Short-circuit order matters when start equals end: Right matches first and sets
				// reverse false, so Left never runs.
				if(Right(startPos, endPos, letterPos) || Left(startPos, endPos, letterPos) || Top(startPos, endPos, letterPos) || Bottom(startPos, endPos, letterPos))
				{

					returnList.Add(ListOfObjects[i]);
				}
			}


			List<GameObject> sortedList = new List<GameObject>();
			sortedList.AddRange(returnList);

			// Matches are collected in ListOfObjects order. Flipping makes a run dragged toward
			// lower coordinates begin at startPos, when that list is in ascending grid order.
			if(reverse)
			{
				sortedList.Reverse();
			}

			//Keep the last valid selection
			if(sortedList.Count > 0)
			{
				lastSelection = new List<GameObject>();
				lastSelection.AddRange(sortedList);
				return sortedList;
			}

			// With no match, such as a drag off any straight line, the previous selection comes
			// back, or null before any selection exists.
			return lastSelection;
		}

		private bool Right(Vector2 startPos, Vector2 endPos, Vector2 letterPos)
		{
			// Same x as both ends, with y from startPos up to endPos: start (2,1) to end (2,4)
			// takes (2,1) through (2,4).
			if(endPos.x ==  startPos.x && letterPos.x == startPos.x && letterPos.y >= startPos.y && letterPos.y <= endPos.y)
			{
				reverse = false;
				return true;
			}
			else
			{
				return false;
			}
		}

		private bool Left(Vector2 startPos, Vector2 endPos, Vector2 letterPos)
		{
			// Mirror of Right for endPos.y below startPos.y; reverse true makes the flipped list
			// begin at startPos.
			if(endPos.x ==  startPos.x && letterPos.x == startPos.x && letterPos.y <= startPos.y && letterPos.y >= endPos.y)
			{
				reverse = true;
				return true;
			}
			else
			{
				return false;
			}
		}

		private bool Top(Vector2 startPos, Vector2 endPos, Vector2 letterPos)
		{
			// Same y as both ends, with x from endPos up to startPos, so the list is reversed.
			if(endPos.y ==  startPos.y && letterPos.y == startPos.y && letterPos.x <= startPos.x && letterPos.x >= endPos.x)
			{
				reverse = true;
				return true;
			}
			else
			{
				return false;
			}
		}

		private bool Bottom(Vector2 startPos, Vector2 endPos, Vector2 letterPos)
		{
			if(endPos.y ==  startPos.y && letterPos.y == startPos.y && letterPos.x >= startPos.x && letterPos.x <= endPos.x)
			{
				reverse = false;
				return true;
			}
			else
			{
				return false;
			}
		}

		private bool BottomRight(Vector2 startPos, Vector2 endPos, Vector2 letterPos)
		{
			// Diagonal test using equal |dx| and |dy| from both ends plus the bounding box: start
			// (0,0) to end (3,3) accepts (1,1) and rejects (1,2).
			if(Mathf.Abs(letterPos.y - startPos.y) == Mathf.Abs(letterPos.x - startPos.x)
				&& Mathf.Abs(letterPos.y - endPos.y) == Mathf.Abs(letterPos.x - endPos.x)
				&& letterPos.y <= endPos.y && letterPos.y >= startPos.y && letterPos.x <= endPos.x && letterPos.x >= startPos.x)
			{
				reverse = false;
				return true;
			}
			else
			{
				return false;
			}
		}

		private bool BottomLeft(Vector2 startPos, Vector2 endPos, Vector2 letterPos)
		{
			if(Mathf.Abs(letterPos.y - startPos.y) == Mathf.Abs(letterPos.x - startPos.x)
				&& Mathf.Abs(letterPos.y - endPos.y) == Mathf.Abs(letterPos.x - endPos.x)
				&& letterPos.y >= endPos.y && letterPos.y <= startPos.y && letterPos.x <= endPos.x && letterPos.x >= startPos.x)
			{
				reverse = false;
				return true;
			}
			else
			{
				return false;
			}
		}

		private bool TopRight(Vector2 startPos, Vector2 endPos, Vector2 letterPos)
		{

			if(Mathf.Abs(letterPos.y - startPos.y) == Mathf.Abs(letterPos.x - startPos.x)
				&& Mathf.Abs(letterPos.y - endPos.y) == Mathf.Abs(letterPos.x - endPos.x)
				&& letterPos.y <= endPos.y && letterPos.y >= startPos.y && letterPos.x >= endPos.x && letterPos.x <= startPos.x)
			{
				reverse = true;
				return true;
			}
			else
			{
				return false;
			}
		}

		private bool TopLeft(Vector2 startPos, Vector2 endPos, Vector2 letterPos)
		{
			if(Mathf.Abs(letterPos.y - startPos.y) == Mathf.Abs(letterPos.x - startPos.x)
				&& Mathf.Abs(letterPos.y - endPos.y) == Mathf.Abs(letterPos.x - endPos.x)
				&& letterPos.y >= endPos.y && letterPos.y <= startPos.y && letterPos.x >= endPos.x && letterPos.x <= startPos.x)
			{
				reverse = true;
				return true;
			}
			else
			{
				return false;
			}
		}
	}
}
