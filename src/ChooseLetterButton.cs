/*
 * Letter button: filters entries by the first character of its object name, then hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChooseLetterButton : MonoBehaviour
{
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnChooseLetterClick);
    }

    void OnChooseLetterClick()
    {
        AddWordsWordList.AddWordsWordListVars.ShowWordsStartingFrom(gameObject.name[0]);
        transform.parent.gameObject.SetActive(false);
    }
}
