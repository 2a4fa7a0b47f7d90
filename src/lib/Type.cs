/*
 * Holds a word's Text and highlight object, which the verb audio scripts look up.
 */
using UnityEngine;
using UnityEngine.UI;


namespace lib
{ 
    public class Type : MonoBehaviour
    {
        public Text text;
        public GameObject highlight;
    }
}
