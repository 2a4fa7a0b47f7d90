/*
 * Handles a Drag dropped onto this panel. An empty panel takes the drag if the groups match or the
 * panel has no Group. An occupied panel swaps: its current child goes to the panel the drag came
 * from when that is a DropPanel, and otherwise to the child's own startingPanel. On a group
 * mismatch nothing moves.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace lib
{
    public class DropPanel : MonoBehaviour, IDropHandler
    {
        [SerializeField]
        public int PairId;
        public string Group;
        public bool capitalize;

        public Transform parentPanel { get; set; }
        public Transform startingPanel { get; set; }

        public virtual void OnDrop(PointerEventData eventData)
        {

            // parentPanel is read from the dragged object before any reparenting, so it names the
            // panel the drag left.
            parentPanel = eventData.pointerDrag.GetComponent<Drag>().parentPanel;

            if (transform.childCount == 0)
            {

                if (Group == eventData.pointerDrag.GetComponent<Drag>().Group || string.IsNullOrEmpty(Group))
                {
                    eventData.pointerDrag.transform.SetParent(transform);
                }

            }
            else
            {
                // The resident child's home panel is taken from its Drag, in case it cannot go to
                // the drag's previous panel.
                startingPanel = transform.GetChild(0).GetComponent<Drag>().startingPanel;

                // A swap between two drop panels swaps their children. A drag coming from
                // elsewhere sends the resident child home instead.
                if (parentPanel.GetComponent<DropPanel>())
                {
                    if (Group == eventData.pointerDrag.GetComponent<Drag>().Group || string.IsNullOrEmpty(Group))
                    {
                        transform.GetChild(0).transform.SetParent(parentPanel.transform);
                        eventData.pointerDrag.transform.SetParent(transform);


                    }
                }
                else
                {

                    if (Group == eventData.pointerDrag.GetComponent<Drag>().Group || string.IsNullOrEmpty(Group))
                    {

                        transform.GetChild(0).transform.SetParent(startingPanel.transform);
                        eventData.pointerDrag.transform.SetParent(transform);
                    }
                }
            }

        }
    }
}
