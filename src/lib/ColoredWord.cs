using System;
using System.Collections.Generic;

namespace lib
{
    /// <summary>
    /// The sibling indexes of a found word's letters; empty for a word not found.
    /// </summary>
    [Serializable]
    public class ColoredWord
    {
        public List<int> lettersIndexes = new List<int>();
    }
}
