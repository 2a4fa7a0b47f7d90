using System;
using System.Collections.Generic;

namespace lib
{
    /// <summary>
    /// The pairIds of the pairs found correct at the last check of a matching activity.
    /// </summary>
    [Serializable]
    public class MatchSave
    {
        public List<int> correctPairID = new List<int>();
    }
}
