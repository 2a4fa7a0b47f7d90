/*
 * Click flips the text. isActiveAndEnabled reads false when the object is inactive, so such a text
 * gets enabled.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace lib
{ 
    public class ToggleVisible : MonoBehaviour, IPointerClickHandler
    {
        public Text text;

        public void OnPointerClick(PointerEventData eventData)
        {
            text.enabled = !text.isActiveAndEnabled;
        }

    }
}
