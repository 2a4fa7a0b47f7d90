/*
 * Event carrying whether the pointer is down, dispatched by BlockGrid.
 */
using UnityEngine;
namespace lib
{
	public class PointerEvent: CustomEvent
	{
		public bool pointerDown{get; set; }
	}
}
