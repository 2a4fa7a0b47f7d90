using System.Collections.Generic;
using UnityEngine;

namespace lib
{
    /// <summary>
    /// One crossword entry: its letter cells in reading order and the answer they must spell.
    /// </summary>
    [System.Serializable]
    public class ListOfWords
    {
        public List<GameObject> word;
        public string solution;
    }
}
