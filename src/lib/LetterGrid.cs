using UnityEngine;
using System.Collections.Generic;
namespace lib
{
	/// <summary>
	/// Creates a grid with given rows and columns
	/// </summary>
	public class LetterGrid : MonoBehaviour {

		/// <summary>
		/// The grid is filled x-major, so the children must be in that order and there must be at
		/// least gridSize.x*gridSize.y of them.
		/// </summary>
		public Vector2 gridSize = new Vector2(9, 9);
		private List<Vector2> tempGrid = new List<Vector2>();


		/// <summary>
		/// Setups the grid on Awake
		/// </summary>
		void Awake ()
		{
			SetupGrid(gridSize);
		}

		/// <summary>
		/// Setups the grid
		/// </summary>
		/// <param name="gridSize">Grid size.</param>
		private void SetupGrid(Vector2 gridSize)
		{
			for(int x = 0; x < gridSize.x; x++)
			{
				for(int y = 0; y < gridSize.y; y++)
				{
					// For a 9x9 grid, child 10 gets (1,1): x = i / 9, y = i % 9.
					tempGrid.Add(new Vector2(x,y));
				}
			}

			for(int i = 0; i < tempGrid.Count; i++)
			{
				transform.GetChild(i).GetComponent<LetterPress>().gridPos = tempGrid[i];
			}
		}
	}
}
