/*
 * Event naming the entered letter, dispatched by LetterPress.
 */
using UnityEngine;
namespace lib
{
	public class SelectionEvent: CustomEvent
	{
		public GameObject target{ get; set;}
	}
}
