using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One question line of the results panel: its number, its text with the blanks, the dropdown of
/// answers and the signs that grade it.
/// </summary>
public class QuestionContainer : MonoBehaviour
{
    public Text questionText;
    public Text number;
    public Dropdown dropdown;
    public GameObject correctSign;
    public GameObject wrongSign;
}
