namespace lib
{
    /// <summary>
    /// Event with no data that CrossWord sends on restart after clearing the grid.
    /// </summary>
    public class ResetNumEvent : CustomEvent
    {
    }
}
