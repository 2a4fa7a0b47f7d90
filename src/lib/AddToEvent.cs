/*
 * A CustomEvent subclass that carries one settable GameObject target.
 */
using UnityEngine;

namespace lib
{
    public class AddToEvent : CustomEvent
    {
        public GameObject target
        {
            get;
            set;
        }
    }
}
