/*
 * A rotating drum on a Lock that cycles through candidate words: a left click turns it one face
 * forward and a right click one face back. Each turn tweens the drum with DOTween and moves
 * currentRotationState around textArray. It also writes the next word into the face about to come
 * into view, taking it from the parent Lock's shuffled word list. Turns are refused while a tween
 * runs, after the lock is checked or unlocked, and on static elements. After each turn the Lock
 * rebuilds its phrase.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class KeyElement : MonoBehaviour
{
    [HideInInspector]
    public int currentRotationState;
    [HideInInspector]
    public int currentShowingTextID;

    Vector3 positionDifference;
    Vector3 rotationDifference;
    bool canRotate = true;
    float rotationTime = 0.5f;

    public Text[] textArray;

    [HideInInspector]
    public bool isStatic;


    private void OnMouseDown()
    {
        RotateElement();
    }
    private void RotateElement()
    {
        if (!GetComponentInParent<Lock>().isChecked && canRotate && !GetComponentInParent<Lock>().unlocked && !isStatic)
        {
            canRotate = false;
            // The step is 360 divided by the face count in integer maths, e.g. 90 degrees for four
            // faces. canRotate stays false until the tween completes.
            transform.DORotate(new Vector3(-360 / textArray.Length, 0, 0), rotationTime, RotateMode.LocalAxisAdd).OnComplete(()=>OnRotateComplete());
            if (currentRotationState != textArray.Length - 1)
            {
                currentRotationState++;
            }
            else
            {
                currentRotationState = 0;
            }

            // Fills the face after the new current one with the word two ahead of the current ID.
            // The index wraps over the Count - 1 shuffled words, so the last entry, which is never
            // shuffled, is left out.
            string tmpText = GetComponentInParent<Lock>().GenerateKeyElementText(GetComponentInParent<Lock>().keyElementsList.IndexOf(this), GetComponentInParent<Lock>().splittedPhraseList[(currentShowingTextID + 2) % (GetComponentInParent<Lock>().splittedPhraseList.Count - 1)]);
            // Only the backward turn wraps this ID; the modulo above keeps the forward index in
            // range.
            currentShowingTextID++;
            if (currentRotationState + 1 < textArray.Length)
            {
                textArray[currentRotationState + 1].text = tmpText;
            }
            else
            {
                textArray[0].text = tmpText;
            }
			
			GetComponentInParent<Lock>().GenerateCreatedPhraseSoFar();
			AudioClipManager.MyVars.PlayASound(AudioClipManager.MyVars.LockRotate);
		}
        
    }

    /// <summary>
    /// Pressing the right button over the collider turns the drum the opposite way.
    /// </summary>
    private void OnMouseOver()
    {
        if (Input.GetMouseButtonDown(1) && !GetComponentInParent<Lock>().isChecked && canRotate && !GetComponentInParent<Lock>().unlocked && !isStatic)
        {
            canRotate = false;
            transform.DORotate(new Vector3(360 / textArray.Length, 0, 0), rotationTime, RotateMode.LocalAxisAdd).OnComplete(() => OnRotateComplete());
            if (currentRotationState != 0)
            {
                currentRotationState--;
            }
            else
            {
                currentRotationState = textArray.Length - 1;
            }

            // Count - 3 acts as minus two under the Count - 1 modulo, filling the face two steps
            // behind; Count - 2 steps the ID back by one the same way, so neither goes below zero.
            string tmpText = GetComponentInParent<Lock>().GenerateKeyElementText(GetComponentInParent<Lock>().keyElementsList.IndexOf(this), GetComponentInParent<Lock>().splittedPhraseList[(currentShowingTextID + GetComponentInParent<Lock>().splittedPhraseList.Count - 3) % (GetComponentInParent<Lock>().splittedPhraseList.Count - 1)]);
            currentShowingTextID = (currentShowingTextID + GetComponentInParent<Lock>().splittedPhraseList.Count - 2) % (GetComponentInParent<Lock>().splittedPhraseList.Count - 1);
            if (currentRotationState - 1 >= 0)
            {
                textArray[currentRotationState - 1].text = tmpText;
            }
            else
            {
                textArray[textArray.Length - 1].text = tmpText;
            }

            GetComponentInParent<Lock>().GenerateCreatedPhraseSoFar();
			AudioClipManager.MyVars.PlayASound(AudioClipManager.MyVars.LockRotate);
		}
    }

    void OnRotateComplete()
    {
        canRotate = true;
    }
}
