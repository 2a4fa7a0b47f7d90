/*
 * Lesson button: shows that lesson's entries, using its own object name as the lesson id, then
 * hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChooseLesson : MonoBehaviour
{
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnChooseLessonClick);
    }

    void OnChooseLessonClick()
    {
        AddWordsWordList.AddWordsWordListVars.ShowCurrentLessonWords(gameObject.name);
        transform.parent.gameObject.SetActive(false);
    }
}
