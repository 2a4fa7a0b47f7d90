using UnityEngine;

namespace lib
{
    /// <summary>
    /// Raised when a wheel pair is cancelled: target is its bubble, parent the pair that held it.
    /// </summary>
    public class UnpairEvent : CustomEvent
    {
        public GameObject target { get; set; }
        public GameObject parent { get; set; }
    }
}
