/*
 * Event carrying a solved word's one-based number as text.
 */
namespace lib
{
    public class ColorNumEvent : CustomEvent
    {
        public string number { get; set; }
    }
}
