using System;
using System.Collections.Generic;

namespace lib
{
    /// <summary>
    /// The sentences of an unscramble activity, one entry per sentence in ActivityObjects order.
    /// </summary>
    [Serializable]
    public class UnscrambleSave
    {
        public List<SentenceSave> sentences = new List<SentenceSave>();
    }
}
