using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One question of a true/false activity: its sentence rows, in the order MainScript saves them.
/// </summary>
public class Question : MonoBehaviour
{
    public List<GameObject> sentencesList = new List<GameObject>();
}
