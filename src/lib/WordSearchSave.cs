using System;
using System.Collections.Generic;

namespace lib
{
    /// <summary>
    /// The found words of a word search, one entry per word in ActivityObjects order.
    /// </summary>
    [Serializable]
    public class WordSearchSave
    {
        public List<ColoredWord> coloredWords = new List<ColoredWord>();
    }
}
