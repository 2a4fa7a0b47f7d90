/*
 * Makes every enabled CorrectKnob turn its image white and remove itself.
 */
namespace lib
{
    public class ResetKnobEvent : CustomEvent
    {
    }
}
