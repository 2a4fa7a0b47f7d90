using UnityEngine;

namespace lib
{
    /// <summary>
    /// A pair of the match wheel: a wing (child 0) and a bubble (child 1).
    /// </summary>
    public class PairWheel : Pair
    {
        UnpairEvent unpairEvent = new UnpairEvent();

        /// <summary>
        /// The wing goes back to its place on the wheel and the bubble, hidden, to its place, both
        /// free to pair again; then the pair is destroyed as a Pair is.
        /// </summary>
        public override void CancelPair()
        {
            unpairEvent.target = null;
            while (transform.childCount != 0)
            {
                Transform item = transform.GetChild(0);
                Wing wing = item.GetComponent<Wing>();
                Bubble bubble = item.GetComponent<Bubble>();
                if (wing)
                {
                    item.SetParent(wing.startParent);
                    item.localPosition = wing.startPosition;
                    item.localRotation = wing.startRotation;
                    item.GetComponent<UnityEngine.UI.Image>().color = wing.startColor;
                    wing.paired = false;
                }
                else
                {
                    item.SetParent(bubble.startParent);
                    item.localPosition = bubble.startPosition;
                    item.localScale = bubble.startScale;
                    item.localRotation = bubble.startRotation;
                    bubble.paired = false;
                    item.gameObject.SetActive(false);
                    unpairEvent.target = item.gameObject;
                }
            }
            if (unpairEvent.target)
            {
                unpairEvent.parent = gameObject;
                EventManager.Instance.Dispatch(unpairEvent);
            }
            base.CancelPair();
        }
    }
}
