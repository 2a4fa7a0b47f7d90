using UnityEngine;

namespace lib
{
    /// <summary>
    /// Raised by the wing that the wheel has turned to the front.
    /// </summary>
    public class RotateWheelEvent : CustomEvent
    {
        public GameObject currentWing { get; set; }
    }
}
