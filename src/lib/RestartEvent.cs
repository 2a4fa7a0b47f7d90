/*
 * Event carrying the button whose click raised the restart.
 */
using UnityEngine.UI;

namespace lib
{
    public class RestartEvent : CustomEvent
    {
        public Button targetButton { get; set; }
    }
}
