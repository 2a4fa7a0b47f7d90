using System;

namespace lib
{
    /// <summary>
    /// One saved item: whether it was correct and its text (for drags, the name of the panel
    /// holding it).
    /// </summary>
    [Serializable]
    public class SentenceSave
    {
        public bool isCorrect;
        public string stringText;
    }
}
