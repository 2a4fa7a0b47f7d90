/*
 * Holds one word-order puzzle. phrase is split on '|' into words plus a final entry; that final
 * entry is appended to the last word and is never shuffled. Awake builds the correct sentence,
 * hides surplus key elements, drops the static word positions from the working list, shuffles the
 * rest and writes them onto the drums. KeyElement calls back into GenerateKeyElementText and
 * GenerateCreatedPhraseSoFar on each turn. LocksContainer compares createdPhraseSoFar with
 * correctPhrase, then calls ColorizeTexts and ResetKeyElements. splittedPhraseListBackUp keeps the
 * unshuffled list for restarts and colouring.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Lock : MonoBehaviour
{
    public string phrase;
    [HideInInspector]
    public List<string> splittedPhraseList;
    List<string> splittedPhraseListBackUp;
    [HideInInspector]
    public bool unlocked;
    [HideInInspector]
    public bool isChecked;
    [HideInInspector]
    public string correctPhrase = "";
    [HideInInspector]
    public string createdPhraseSoFar = "";
    public List<KeyElement> keyElementsList;
    public List<int> staticKeyElements;
    Color initialColor;
    Quaternion initialRotation;

    private void Awake()
    {
        // With no static positions set, the first word is fixed.
        if (staticKeyElements.Count == 0)
        {
            staticKeyElements.Add(0);
        }
        // Sorted ascending so the backward removal loops below take out higher indices first and
        // never shift an index still to be removed.
        staticKeyElements.Sort();


        initialRotation = keyElementsList[0].transform.localRotation;
        splittedPhraseList.AddRange(phrase.Split('|'));
        splittedPhraseListBackUp = new List<string>(splittedPhraseList);
        initialColor = keyElementsList[0].textArray[0].color;


        // Both calls need the full list, so they run before the static words are removed.
        GenerateCorrectPhrase();
        DisableUnnecessaryKeyElements();

        for (int i = staticKeyElements.Count - 1; i >= 0; i--)
        {
            splittedPhraseList.RemoveAt(staticKeyElements[i]);
        }

        ShuffleSplitedPhrase();
        SetTextsOnKeyElements();

        GenerateCreatedPhraseSoFar();
    }

    public void ResetKeyElements()
    {
        for (int i = 0; i < keyElementsList.Count; i++)
        {
            keyElementsList[i].transform.localRotation = initialRotation;
        }
        // Rebuilt from the backup, so a restart gets a fresh shuffle.
        splittedPhraseList = new List<string>(splittedPhraseListBackUp);
        for (int i = staticKeyElements.Count - 1; i >= 0; i--)
        {
            splittedPhraseList.RemoveAt(staticKeyElements[i]);
        }


        ColorizeTexts();

        ShuffleSplitedPhrase();
        SetTextsOnKeyElements();

        GenerateCreatedPhraseSoFar();
    }

    private void DisableUnnecessaryKeyElements()
    {
        List<int> indexForRemove = new List<int>();

        for (int i = 0; i < keyElementsList.Count; i++)
        {
            // Keeps one element per word, counted from the end. With 6 elements and phrase
            // "the|cat|sat|." (4 entries), elements 3, 4 and 5 are kept and 0 to 2 are dropped.
            if (i > keyElementsList.Count - splittedPhraseList.Count)
            {
                keyElementsList[i].gameObject.SetActive(true);
            }
            else
            {
                keyElementsList[i].gameObject.SetActive(false);
                indexForRemove.Add(i);
            }
        }

        // The dropped indices are exactly 0 to n - 1, so removing positions n - 1 down to 0
        // removes just those.
        for (int i = indexForRemove.Count - 1; i >=0; i--)
        {
            keyElementsList.RemoveAt(i);
        }
    }

    public void ColorizeTexts()
    {
        for (int i = 0; i < keyElementsList.Count; i++)
        {
            if (isChecked)
            {
                // Drum i is scored against word i of the unshuffled list. The last drum also
                // carries the final entry, so it is compared with the word plus that entry.
                if (keyElementsList[i].textArray[keyElementsList[i].currentRotationState].text.ToLower() == splittedPhraseListBackUp[i].ToLower() ||
                    (i == keyElementsList.Count - 1 && keyElementsList[i].textArray[keyElementsList[i].currentRotationState].text.ToLower() == splittedPhraseListBackUp[i].ToLower() + splittedPhraseListBackUp[i + 1]))
                {
                    keyElementsList[i].textArray[keyElementsList[i].currentRotationState].color = Color.green;
                }
                else
                {
                    keyElementsList[i].textArray[keyElementsList[i].currentRotationState].color = Color.red;
                }
            }
            else
            {
                // Static drums keep their green.
                if(staticKeyElements.IndexOf(i) < 0)
                {
                    keyElementsList[i].textArray[keyElementsList[i].currentRotationState].color = initialColor;
                }
            }
        }
    }

    private void GenerateCorrectPhrase()
    {
        for (int i = 0; i < splittedPhraseList.Count - 1; i++)
        {
            if(i == 0)
            {
                // Needs a non-empty first word. For example, "the|cat|sat|." yields "The cat
                // sat.", with the final entry following the last word with no space.
                correctPhrase += splittedPhraseList[i][0].ToString().ToUpper() + splittedPhraseList[i].Substring(1);
            }
            else
            {
                correctPhrase += splittedPhraseList[i];
            }
            if(i != splittedPhraseList.Count - 2)
            {
                correctPhrase += " ";
            }
        }
        correctPhrase += splittedPhraseList[splittedPhraseList.Count - 1];
    }

    public void GenerateCreatedPhraseSoFar()
    {
        createdPhraseSoFar = "";
        // Reads the face each drum currently shows, static ones included. The format matches
        // correctPhrase, so the two can be compared as strings.
        for (int i = 0; i < keyElementsList.Count; i++)
        {
            createdPhraseSoFar += keyElementsList[i].textArray[keyElementsList[i].currentRotationState].text;
            if (i < keyElementsList.Count - 1)
            {
                createdPhraseSoFar += " ";
            }
        }
    }


    /// <summary>
    /// Shuffles every entry except the last (Fisher-Yates), then reshuffles whenever the order is
    /// unchanged, so two or more different words come out in another order. A single word, or
    /// words that are all the same, cannot change order and are left as they are.
    /// </summary>
    private void ShuffleSplitedPhrase()
    {
        // Copy of the pre-shuffle order for the unchanged check below.
        List<string> originalList = new List<string>(splittedPhraseList);
        List<int> indexRandom = new List<int>(splittedPhraseList.Count - 1);
        for (int i = 0; i < splittedPhraseList.Count - 1; i++)
        {
            indexRandom.Add(i);
        }
        for (int i = 0; i < splittedPhraseList.Count - 1; i++)
        {
            int index = Random.Range(0, indexRandom.Count);
            string temp = splittedPhraseList[indexRandom[index]];
            splittedPhraseList[indexRandom[index]] = splittedPhraseList[i];
            splittedPhraseList[i] = temp;
            // Entry i is settled; the next pick is among the later entries only.
            indexRandom.Remove(i);
        }

        bool stillTheSame = true;
        for (int i = 0; i < originalList.Count; i++)
        {
            if(originalList[i] != splittedPhraseList[i])
            {
                stillTheSame = false;
                break;
            }

        }
        if (stillTheSame && originalList.Take(originalList.Count - 1).Distinct().Count() > 1)
        {
            ShuffleSplitedPhrase();
        }
    }

    public string GenerateKeyElementText(int keyElementID, string textToBeSet)
    {
        string tmpText = "";
        if (keyElementID == 0)
        {
            // The first drum is capitalised and the last one gets the final entry; with a single
            // drum, only capitalisation applies.
            tmpText = textToBeSet[0].ToString().ToUpper() + textToBeSet.Substring(1);
        }
        else if (keyElementID == keyElementsList.Count - 1)
        {
            tmpText = textToBeSet + splittedPhraseListBackUp[splittedPhraseListBackUp.Count - 1];
        }
        else
        {
            tmpText = textToBeSet;
        }

        return tmpText;
    }

    private void SetTextsOnKeyElements()
    {
        int j = 0;
        for (int i = 0; i < keyElementsList.Count; i++)
        {
            if (staticKeyElements.IndexOf(i) < 0)
            {
                keyElementsList[i].currentRotationState = 0;
                for (int s = 0; s < 2; s++)
                {
                    // Drum j (counting non-static drums only) shows word j on face 0, word j + 1
                    // on face 1 and the word before j on its last face, wrapping to the last
                    // shuffled word when j is 0. With shuffled words A, B, C, drum 0 shows A, B
                    // and C.
                    keyElementsList[i].textArray[s].text = GenerateKeyElementText(i, splittedPhraseList[(s + j) % (splittedPhraseList.Count - 1)]);
                }
                if (j != 0)
                {
                    keyElementsList[i].textArray[keyElementsList[i].textArray.Length - 1].text = GenerateKeyElementText(i, splittedPhraseList[j - 1]);
                }
                else
                {
                    keyElementsList[i].textArray[keyElementsList[i].textArray.Length - 1].text = GenerateKeyElementText(i, splittedPhraseList[splittedPhraseList.Count - 2]);
                }
                keyElementsList[i].currentShowingTextID = j;
                j++;
            }
            else
            {
                // Static drums show their correct word in green on face 0 and blank the other
                // faces; isStatic blocks turning.
                keyElementsList[i].textArray[0].text = GenerateKeyElementText(i, splittedPhraseListBackUp[i]);
                keyElementsList[i].textArray[0].color = Color.green;
                keyElementsList[i].isStatic = true;
                for (int k = 1; k < keyElementsList[i].textArray.Length; k++)
                {
                    keyElementsList[i].textArray[k].text = "";
                }
            }
            
        }
    }

}
