using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The answer box of one sentence: a click opens the tick and cross choices, and the choice marks
/// the sentence true or false.
/// </summary>
public class DropDownScript : MonoBehaviour
{
    public static DropDownScript Instance;

    public Button tick;
    public Button cross;
    public Sprite tickImage;
    public Sprite crossImage;

    public bool isCorrect;
    public bool isSelected;
    public bool hasPlayed;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnDropDownClick);
        tick.onClick.AddListener(() => Choose(true));
        cross.onClick.AddListener(() => Choose(false));
    }

    private void OnDropDownClick()
    {
        tick.gameObject.SetActive(!tick.gameObject.activeSelf);
        cross.gameObject.SetActive(tick.gameObject.activeSelf);
    }

    private void Choose(bool answer)
    {
        isSelected = answer;
        hasPlayed = true;
        GetComponent<Image>().sprite = answer ? tickImage : crossImage;
        tick.gameObject.SetActive(false);
        cross.gameObject.SetActive(false);
    }
}
