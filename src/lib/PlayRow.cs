/*
 * On click, collects this object's siblings that carry a Type component, itself included, in
 * hierarchy order. It hands them to the object named IrregularVerbsManager, which plays the whole
 * row in sequence.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace lib
{
    public class PlayRow : MonoBehaviour, IPointerClickHandler
    {
        public void OnPointerClick(PointerEventData eventData)
        {

            List<GameObject> objectLists = new List<GameObject>();
            foreach (Transform child in transform.parent)
            {
                if (child.GetComponent<Type>())
                    objectLists.Add(child.gameObject);
            }

            GameObject.Find("IrregularVerbsManager").GetComponent<IrregularVerbsManager>().PlaySoundVerb(objectLists);
        }
    }
}
