/*
 * Event naming the clicked word tile, which WritePanel reparents.
 */
using UnityEngine;
namespace lib
{
	public class WriteWordEvent : CustomEvent {

		public GameObject target{ get; set;}
	}
}
