/*
 * Builds one letter button per alphabet letter each time the panel opens: A to Z for English, the
 * Greek lowercase range for Greek. Buttons are named with the uppercase letter.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChooseLetterPanel : MonoBehaviour
{
    public GameObject ChooseLetterButton;
    void OnEnable()
    {
        if (AddWordsWordList.AddWordsWordListVars.EnglishToGreek)
        {
            for (char current = 'A'; current <= 'Z'; current++)
            {
                GameObject button = Instantiate(ChooseLetterButton, transform);
                button.GetComponentInChildren<Text>().text = current + char.ToLower(current).ToString();
                button.name = current.ToString();
            }
        }
        else
        {
            // This range α to ω also contains the final sigma ς, which is skipped, giving 24 Greek
            // buttons.
            for (char current = 'α'; current <= 'ω'; current++)
            {
                if (current != 'ς')
                {
                    GameObject button = Instantiate(ChooseLetterButton, transform);
                    button.GetComponentInChildren<Text>().text = char.ToUpper(current) + current.ToString();
                    button.name = current.ToString().ToUpper();
                }
            }
        }
    }
    /// <summary>
    /// Destroying the buttons on close lets the next OnEnable rebuild them for the language in use
    /// then.
    /// </summary>
    void OnDisable()
    {
        foreach (Transform child in transform)
        {
            if (child.GetComponent<ChooseLetterButton>())
            {
                Destroy(child.gameObject);
            }
        }
    }
}
