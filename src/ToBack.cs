/*
 * Back button whose target scene depends on whether this scene was opened in favourite mode.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using lib;

public class ToBack : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// Read in Start, before AddWordsWordList.OnDisable clears the setting, so the choice survives
    /// that reset.
    /// </summary>
    public static bool backToVoc;
    void Start()
    {
        backToVoc = MainSettings.Instance.favouriteIsOn;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (backToVoc)
        {
            AssetBundleLoader.Instance.loadScene("Vocabulary", AssetBundleLoader.Instance.LessonBundlePath, true);
        }
        else
        {
            AssetBundleLoader.Instance.loadScene("LessonMenu", AssetBundleLoader.Instance.LessonBundlePath, true);
        }
    }
}
