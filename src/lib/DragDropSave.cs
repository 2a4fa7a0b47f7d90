using System;
using System.Collections.Generic;

namespace lib
{
    /// <summary>
    /// The drags of a drag-and-drop activity, one entry per drag in dragsList order.
    /// </summary>
    [Serializable]
    public class DragDropSave
    {
        public List<SentenceSave> sentences = new List<SentenceSave>();
    }
}
