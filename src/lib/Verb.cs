/*
 * Holds the four Text fields of one verb row, which IrregularVerbsManager.Start fills.
 */
using UnityEngine;
using UnityEngine.UI;

namespace lib
{ 
    public class Verb : MonoBehaviour
    {
        public Text greekText;
        public Text infinitive;
        public Text past;
        public Text pastParticiple;
    }
}
