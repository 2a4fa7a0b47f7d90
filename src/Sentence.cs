/*
 * Holds a sentence's letter label, text and answer dropdown for MainScript.
 */
using UnityEngine;
using UnityEngine.UI;

public class Sentence : MonoBehaviour
{
    public Text letter;
    public Text sentence;
    public GameObject dropDown;
}
