/*
 * On click, sends a one-item list holding this object's parent to the object named
 * IrregularVerbsManager. The parent must carry a Type component for playback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace lib
{ 
    public class PlaySoundClick : MonoBehaviour, IPointerClickHandler
    {

        public Text soundName;
       
        public void OnPointerClick(PointerEventData eventData)
        {
            List<GameObject> objectLists = new List<GameObject>();
            objectLists.Add(transform.parent.gameObject);

            GameObject.Find("IrregularVerbsManager").GetComponent<IrregularVerbsManager>().PlaySoundVerb(objectLists);
        }
    }
}
