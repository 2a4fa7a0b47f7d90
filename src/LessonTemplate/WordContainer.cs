using UnityEngine;
using UnityEngine.UI;

namespace LessonTemplate
{
    /// <summary>
    /// One row of the lesson vocabulary: AddWords fills its texts from the XML. The English text
    /// carries the Button that plays the row's clip.
    /// </summary>
    public class WordContainer : MonoBehaviour
    {
        public Text wordNumber;
        public Text wordEnglish;
        public Text wordGreek;
        public string exampleText;
        public Image favourite;
        public bool isFavourite;
        public Button exampleBtn;
        public string[] spellingTrapIndexes;
    }
}
