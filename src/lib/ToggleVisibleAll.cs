/*
 * Each click flips isVisible for a whole list of texts, which IrregularVerbsManager fills. Texts
 * are disabled when isVisible is true and enabled when it is false, so the first click hides them
 * all.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace lib
{ 
    public class ToggleVisibleAll : MonoBehaviour, IPointerClickHandler
    {

        public List<Text> texts;
        private bool isVisible = false;

        public void OnPointerClick(PointerEventData eventData)
        {
            isVisible = !isVisible;

            foreach(Text text in texts)
            {
                if (isVisible)
                {
                    text.enabled = false;
                }
                if (!isVisible)
                {
                    text.enabled = true;
                }
                
            }
        }
       
    }
}
