/*
 * Holds the popup's UI references, which AddWords fills with a row's number and texts and wires to
 * its favourite, play and navigation handlers.
 */
using UnityEngine;
using UnityEngine.UI;

public class examplePopup : MonoBehaviour {

    public Text number;
    public Text GreekText;
    public Text EnglishText;
    public Text exampleText;
    public Image favouriteBtn;
    public Image playBtn;
    public Button previousWord;
    public Button nextWord;
}
