/*
 * Accepts a dragged item as a child only while the panel holds fewer than maxItems, optionally
 * tinting the item and moving it to the front of the child order. It also records its cap's
 * starting position so the cap can be put back later.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace lib
{
	public class CatPanel : DropPanel
	{
		public int correctItems;
		public int maxItems = 4;
		public GameObject cap;
		public bool colorizeChild;
		public Color32 childColor;
		public Vector3 capStartPos;
		public bool setFirstSibling;

		// ============================ Init ============================
		void Awake()
		{
			if (cap)
				capStartPos = cap.transform.localPosition;
		}

		public override void OnDrop(PointerEventData eventData)
		{
			parentPanel = eventData.pointerDrag.GetComponent<DragCat>().parentPanel;

			// With the default maxItems of 4, a fifth drop is ignored: the item is neither
			// reparented nor tinted.
			if (transform.childCount < maxItems)
			{
				if (colorizeChild)
					eventData.pointerDrag.GetComponent<Image>().color = childColor;

				eventData.pointerDrag.transform.SetParent(transform);
				if (setFirstSibling)
					eventData.pointerDrag.transform.SetAsFirstSibling();
			}
		}
	}
}
