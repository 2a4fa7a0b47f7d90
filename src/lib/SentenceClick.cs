using UnityEngine;

namespace lib
{
    /// <summary>
    /// The word row of a sentence: the sentence's words joined without separators, and whether
    /// it was put right.
    /// </summary>
    public class SentenceClick : MonoBehaviour
    {
        public string stringText;
        public bool isCorrect;
    }
}
