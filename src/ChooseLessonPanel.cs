/*
 * Creates 36 lesson buttons named "L1" to "L36", with a guided tour button named "CT1" to "CT6"
 * after every sixth.
 */
using UnityEngine;
using UnityEngine.UI;
public class ChooseLessonPanel : MonoBehaviour
{
    public GameObject ChooseLessonButton;

    void Start()
    {
        for (int i = 0; i < 36; i++)
        {
            GameObject button = Instantiate(ChooseLessonButton, transform);
            button.GetComponentInChildren<Text>().text = "Lesson " + (i + 1);
            button.name = "L" + (i + 1);

            // After L6, L12 and so on, an extra button is added, so the panel holds 42 buttons
            // with CT1 right after L6.
            if ((i + 1) % 6 == 0)
            {
                GameObject ctButton = Instantiate(ChooseLessonButton, transform);
                ctButton.GetComponentInChildren<Text>().text = "Guided Tour " + (i + 1) / 6;
                ctButton.name = "CT" + (i + 1) / 6;
            }
        }
    }
}
