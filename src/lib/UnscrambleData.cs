using System;
using System.Collections.Generic;

namespace lib
{
    /// <summary>
    /// The sentences of an unscramble activity, each "word|word|...|label", and the indexes of
    /// the sentences whose first word keeps its capital letter while shuffled.
    /// </summary>
    [Serializable]
    public class UnscrambleData
    {
        public List<string> listOfSentences = new List<string>();
        public List<int> nonCapitalized = new List<int>();
    }
}
