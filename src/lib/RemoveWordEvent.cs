/*
 * Event naming the word to remove, set by WritePanel.removeWord.
 */
using UnityEngine;
namespace lib
{
	public class RemoveWordEvent: CustomEvent
	{
		public GameObject target{ get; set;}
	}
}
