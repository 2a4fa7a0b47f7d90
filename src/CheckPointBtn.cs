using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One exercise's button on the level's progress bar: its mission name and its score.
/// </summary>
public class CheckPointBtn : MonoBehaviour
{
    public Text misionName;
    public Text score;
}
