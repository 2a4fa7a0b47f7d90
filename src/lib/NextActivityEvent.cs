/*
 * An event that carries one settable flag, isEnabled, to its listeners.
 */
namespace lib
{
    public class NextActivityEvent : CustomEvent
    {
        public bool isEnabled { get; set; }
    }
}
