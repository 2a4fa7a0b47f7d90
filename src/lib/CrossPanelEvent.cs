namespace lib
{
    /// <summary>
    /// Event with no data that CrossPanel and Clue raise when a click lands outside the letter
    /// cells.
    /// </summary>
    public class CrossPanelEvent : CustomEvent
    {
    }
}
