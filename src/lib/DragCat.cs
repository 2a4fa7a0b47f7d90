/*
 * Draggable category item that records its starting label text and color on Awake, which Category
 * uses on restart and completion. When a drag ends outside a CatPanel, the item gets its default
 * color back. changed is replacement label text shown once the item is judged correct.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace lib
{
    public class DragCat : Drag
    {
        public string changed;
        public string startText { get; set; }
        public Color32 defaultColor { get; set; }

        public override void Awake()
        {
            base.Awake();
            startText = transform.GetChild(0).GetComponent<Text>().text;
            defaultColor = GetComponent<Image>().color;
        }

        // ============================ End drag ============================
        public override void OnEndDrag(PointerEventData eventData)
        {
            base.OnEndDrag(eventData);
            if (!eventData.pointerDrag.transform.parent.GetComponent<CatPanel>()) 
                GetComponent<Image>().color = defaultColor;
        }
    }
}
