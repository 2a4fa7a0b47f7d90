/*
 * Star click handler that toggles the favourite state of the parent entry.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class FavouriteClick : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        AddWordsWordList.AddWordsWordListVars.ChangeFavouriteValue(transform.parent.gameObject);
    }
}
