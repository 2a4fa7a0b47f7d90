/*
 * Loads a container of audio sources from an asset bundle when the object wakes and looks up clips
 * by child object name. The container stays null until the load coroutine resumes after the
 * asynchronous load. A lookup with no matching child name returns null.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using lib;

public class FindAndPlayClip : MonoBehaviour {

    public static FindAndPlayClip FindAndPlayClipVars;

    public GameObject audioClipsContainer = null;
    private PopupWindow infoPopup;
    private AssetBundleCreateRequest bundleRequest;
    private void Awake() {

        FindAndPlayClipVars = this;

        StartCoroutine(loadAudioClips());


    }

    private IEnumerator loadAudioClips() {


        yield
        return AssetBundleLoader.Instance.loadAssetAsync("AudioClipsContainer",
            "Assets/assets");

        audioClipsContainer = AssetBundleLoader.Instance.loadedAsset;

    }

    public AudioClip PlayCurrentSound(string soundName)
    {
        foreach (Transform child in audioClipsContainer.transform) {
            if(child.name == soundName){
                return child.GetComponent<AudioSource>().clip;
            }
        }
        return null;
    }
}
