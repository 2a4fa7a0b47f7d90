/*
 * Event carrying a current score and its total for display.
 */
namespace lib
{
    public class UpdateScoreEvent : CustomEvent
    {
        public int score { get; set; }
        public int totalScore { get; set; }
    }
}
