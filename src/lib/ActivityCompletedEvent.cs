/*
 * An empty event type that EventManager delivers only to listeners of exactly this type.
 */
namespace lib
{
    public class ActivityCompletedEvent : CustomEvent
    {
    }
}
