using UnityEngine;

namespace lib
{
    /// <summary>
    /// A wing of the match wheel; the wing that the wheel turns upright, to the front, reports
    /// itself so that a clicked bubble pairs with it.
    /// </summary>
    public class Wing : MonoBehaviour
    {
        public int pairId;
        public float frontAngle = 15f;
        public bool paired { get; set; }
        public Transform startParent { get; set; }
        public Vector3 startPosition { get; set; }
        public Quaternion startRotation { get; set; }
        public Color startColor { get; set; }

        RotateWheelEvent rotateWheelEvent = new RotateWheelEvent();
        bool inFront;

        void Awake()
        {
            // The place on the wheel is kept so that a cancelled pair can put the wing back.
            startParent = transform.parent;
            startPosition = transform.localPosition;
            startRotation = transform.localRotation;
            startColor = GetComponent<UnityEngine.UI.Image>().color;
        }

        void Update()
        {
            // Reported once each time the wing comes to the front; a paired wing has left the wheel.
            bool front = !paired && Quaternion.Angle(transform.rotation, Quaternion.identity) < frontAngle;
            if (front && !inFront)
            {
                rotateWheelEvent.currentWing = gameObject;
                EventManager.Instance.Dispatch(rotateWheelEvent);
            }
            inFront = front;
        }
    }
}
