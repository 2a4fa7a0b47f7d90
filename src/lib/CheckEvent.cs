/*
 * Event carrying the button whose click raised the check.
 */
using UnityEngine.UI;

namespace lib
{
    public class CheckEvent : CustomEvent
    {
        public Button targetButton { get; set; }
    }
}
