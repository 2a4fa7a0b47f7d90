using UnityEngine;
using UnityEngine.EventSystems;

namespace lib
{
    /// <summary>
    /// An item of a drag-and-drop activity. It is lifted out of its panel on begin drag, follows
    /// the pointer, and goes back to its starting panel when it is not dropped on a DropPanel.
    /// </summary>
    public class Drag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public int PairId;
        public string Group;
        public bool correct;

        public Transform startingPanel { get; set; }
        public Transform parentPanel { get; set; }
        public CanvasGroup canvasGroup { get; set; }

        public virtual void Awake()
        {
            startingPanel = transform.parent;
            canvasGroup = GetComponent<CanvasGroup>();
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            // The panel the item leaves; a DropPanel swaps its occupant into it.
            parentPanel = transform.parent;
            transform.SetParent(transform.root);
            transform.SetAsLastSibling();
            // The item lets the pointer reach the panel under it while it is dragged.
            canvasGroup.blocksRaycasts = false;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            transform.position = eventData.position;
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            // A DropPanel's OnDrop, which runs first, has already taken the item.
            if (!transform.parent.GetComponent<DropPanel>())
                transform.SetParent(startingPanel);

            canvasGroup.blocksRaycasts = true;
        }
    }
}
