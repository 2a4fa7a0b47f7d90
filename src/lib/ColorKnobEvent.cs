/*
 * An empty event type whose dispatch alone is the signal to its listeners.
 */
namespace lib
{
    public class ColorKnobEvent : CustomEvent
    {
    }
}
