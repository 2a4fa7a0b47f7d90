/*
 * Each word entry highlights on hover. On click it becomes the one selected entry, shows its
 * example and translation in the parent AddWordsWordList, and plays the clip whose object name
 * matches its own. A static field shared by all entries records the selected one, so a click
 * clears the previous entry's highlight. Leaving an entry hides its Image unless it is selected.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class WordListIndex : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{

    /// <summary>
    /// Every instance assigns itself here in Awake, so this ends up referring to whichever entry
    /// awoke last.
    /// </summary>
    public static WordListIndex WordListIndexVars;
    public string  English;
    public string Greek;
    public string example;
    public string lessonNumberString;
    public Text  lessonNumber;
    public Text Word;
    public Image favourite;
    public bool isFavourite;
    Color initialColor;
    AudioSource myAudioSource;

    static GameObject previousSelectedWord;


    void Awake()
    {
        WordListIndexVars = this;
        // Read before any click tints the entry, so deselecting can restore the original color.
        initialColor = GetComponent<Image>().color;
        GetComponent<Button>().onClick.AddListener(OnWordClick);
        myAudioSource = GetComponentInParent<AudioSource>();
    }

    void OnWordClick()
    {
        GetComponent<Image>().color = new Color32(178, 255, 0, 152);
        // Must run before the assignment below, or it would compare against this entry and do
        // nothing.
        ResetPreviousClickedWord();
        previousSelectedWord = this.gameObject;
        GetComponentInParent<AddWordsWordList>().example.text = GetComponent<WordListIndex>().example;
        GetComponentInParent<AddWordsWordList>().example.transform.localPosition = new Vector3(0f, 0f,0f);

        // Shows the opposite language: Greek when the list runs English to Greek.
        if (AddWordsWordList.AddWordsWordListVars.EnglishToGreek)
        {
            GetComponentInParent<AddWordsWordList>().translation.text = GetComponent<WordListIndex>().Greek;

        }
        else
        {
            GetComponentInParent<AddWordsWordList>().translation.text = GetComponent<WordListIndex>().English;
        }

        PlayCurrentClickedWord();

    }

    public void ResetPreviousClickedWord()
    {
        // Clicking the already selected entry skips the reset, so it keeps its tint.
        if(previousSelectedWord != null && this.gameObject != previousSelectedWord)
        {
            previousSelectedWord.GetComponent<Image>().color = initialColor;
            previousSelectedWord.GetComponent<Image>().enabled = false;
            previousSelectedWord = null;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        GetComponent<Image>().enabled = true;
    }
    
    
    public void OnPointerExit(PointerEventData eventData)
    {
        if(previousSelectedWord != this.gameObject)
        {
            GetComponent<Image>().enabled = false;
        }
    }

    void PlayCurrentClickedWord()
    {
        GameObject currentLevelClips = AddWordsWordList.AddWordsWordListVars.audioClipsContainer;
        // The first child is unused; a container with no children gives null.
        Transform firstLevel = currentLevelClips.transform.childCount > 0 ? currentLevelClips.transform.GetChild(0) : null;
        // The first child whose name equals this object's name wins; with no match nothing plays.
        for (int i = 0; i < currentLevelClips.transform.childCount; i++)
        {
            if (currentLevelClips.transform.GetChild(i).name == this.gameObject.name)
            {
                myAudioSource.clip = currentLevelClips.transform.GetChild(i).GetComponent<AudioSource>().clip;
                myAudioSource.Play();
                return;
            }
        }
    }

  
}
