/*
 * An empty event type; its listeners react to the dispatch alone.
 */
namespace lib
{
    public class SwitchEvent : CustomEvent
    {
    }
}
