/*
 * Mode menu component. Awake unloads the Loading scene. The buttons set the static OnPhone flag
 * and load the 360 video scene through AssetBundleLoader. VideoManager later reads OnPhone to
 * choose between phone view and Cardboard.
 */
using lib;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class VRToggle : MonoBehaviour
{
    public static VRToggle MyVars;
    public static bool OnPhone, LoadOnce;
    public GameObject noGyroPopUp;

    private void Awake()
    {
        MyVars = this;
        StartCoroutine(XRToggle());
    }
    public IEnumerator XRToggle()
    {
        yield return SceneManager.UnloadSceneAsync("Loading");
    }

    public void ViewOnPhone()
    {
        OnPhone = true;
        AssetBundleLoader.Instance.loadScene("VideoPlayer360", "Assets/bookmenu", true);
    }
    public void ViewInCardboard()
    {
        // Cardboard mode needs a gyroscope; without one, only the popup is shown and no scene
        // loads.
        if (SystemInfo.supportsGyroscope)
        {
            OnPhone = false;
            AssetBundleLoader.Instance.loadScene("VideoPlayer360", "Assets/bookmenu", true);

        }
        else
        {
            noGyroPopUp.SetActive(true);
        }
    }
    /// <summary>
    /// Clears the VR flag before returning to the book menu scene.
    /// </summary>
    public void BackToMenu()
    {
        MainSettings.Instance.IsVR = false;
        AssetBundleLoader.Instance.loadScene("BookMenu", "Assets/bookmenu", true);

    }
}
