/*
 * Image and title references for one thumbnail that SetThumbs instantiates.
 */
using UnityEngine;
using UnityEngine.UI;

public class thumbContainer : MonoBehaviour
{
    public Image thumbBack;
    public Image videoThumb;
    public Text videoTitle;
}
