using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;  //need this to use Lists

namespace lib
{
    /// <summary>
    /// Singleton that loads scenes and prefabs from asset bundles on disk. It keeps every bundle it
    /// loads in loadedBundles so the next scene load can unload them first.
    /// </summary>
    public class AssetBundleLoader : MonoBehaviour
    {
        public static AssetBundleLoader Instance;
        public string pathToLoadFrom = "";
        public string LessonBundlePath;
        public GameObject faderCanvas;
        public GameObject loadedAsset;
        public string activeScene;
        private bool unload;
        private PopupWindow infoPopup;
        private AudioSource[] audiosources;

        /// <summary>
        /// A non-empty pathToLoadFrom is used as-is, so it must end with a separator. Otherwise
        /// bundlePath "lesson1" resolves to DEFAULT_PATH + "/lesson1".
        /// </summary>
        public string rootBundlePath
        {
            get
            {
                if (!string.IsNullOrEmpty(pathToLoadFrom))
                {
                    return pathToLoadFrom;
                }

                return MainSettings.Instance.DEFAULT_PATH + "/";
            }
        }
        /// <summary>
        /// The first instance to wake becomes Instance; any later copy destroys its whole
        /// GameObject.
        /// </summary>
        private void Awake()
        {
            // If the Instance is null, assign this to the new instance
            if (Instance == null)
            {
                Instance = this;
                return;
            }

            // Destroy this instance if
            //   the instance variable does not equal this instance
            if (Instance != this)
            {
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// The unload flag is stored in a field and read by the coroutine only after several
        /// yields. A second call made before that point overwrites it for both loads.
        /// </summary>
        public void loadScene(string sceneName, string bundlePath, bool unload = true)
        {
            this.unload = unload;
            StartCoroutine(loadSceneAsync(sceneName, bundlePath));
            if (iTween.Count() > 0)
            {
                iTween.Stop();
            }

        }

        IEnumerator loadSceneAsync(string sceneName, string bundlePath)
        {
            // The screen is faded in before anything is unloaded. The second fader copy is the one
            // destroyed once the new scene is active.
            yield return Instantiate(faderCanvas).GetComponent<FaderCanvas>().FadeIn(); //instantiate the FaderCanvas prefab
            GameObject masterCanvas = Instantiate(faderCanvas);

            // Unity refuses to load a bundle that is still loaded, so the previous bundles are
            // released before the new file is opened.
            yield return StartCoroutine(unloadAssetBundles());
            AssetBundleCreateRequest bundleRequest = AssetBundle.LoadFromFileAsync(rootBundlePath + bundlePath);
            while (!bundleRequest.isDone)
            {
                yield return null;
            }

            // On failure only the second fader fades out and the current scenes stay as they were.
            if (bundleRequest.assetBundle == null)
            {
                Debug.Log("Failed to load AssetBundle!");
                yield return masterCanvas.GetComponent<FaderCanvas>().FadeOut();
                yield break;
            }
            if (unload)
            {
                activeScene = sceneName;
                // The active scene goes first. The loop then counts down so the indices still to
                // visit stay valid as scenes are removed; index 0 is left loaded.
                yield return SceneManager.UnloadSceneAsync(SceneManager.GetActiveScene());

                for (int i = SceneManager.sceneCount - 1; i >= 1; i--)
                {
                    yield return SceneManager.UnloadSceneAsync(SceneManager.GetSceneAt(i));

                }

            }
            // These two scenes also get the additive "Loading" scene before the target scene
            // itself.
            if (sceneName == "MenuVR")
            {

                print("sceneName aSSETBUNFLR");

                yield return SceneManager.LoadSceneAsync("Loading", LoadSceneMode.Additive);

            }
            else if (sceneName == "VideoPlayer360")
            {

                print("sceneName aSSETBUNFLR");

                yield return SceneManager.LoadSceneAsync("Loading", LoadSceneMode.Additive);

            }
            yield return SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
            // Runs after the additive load so the new scene's AudioSources get their volumes too.
            soundSetUp();
            SceneManager.SetActiveScene(SceneManager.GetSceneByName(sceneName));//important. This will force all instantiated items to go to the correct scene
            // The bundle must stay loaded while its scene is in use. It is only recorded here so
            // the next load can unload it.
            loadedBundles.Add(bundleRequest.assetBundle);
            Debug.Log(bundleRequest.assetBundle + " loaded");

            Destroy(masterCanvas); //get rid of the duplicated faderCanvas
            yield return Instantiate(faderCanvas).GetComponent<FaderCanvas>().FadeOut();
        }

        /// <summary>
        /// Clips whose name starts with "fx_" get the SFX volume. Every other source, including one
        /// with no clip, gets the music volume. Only active objects are found.
        /// </summary>
        void soundSetUp()
        {
            audiosources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
            foreach (AudioSource audiosource in audiosources)
            {
                if (audiosource)
                {
                    if ((audiosource.clip != null) && audiosource.clip.name.StartsWith("fx_"))
                    {
                        audiosource.volume = MainSettings.Instance.SFXVolume;
                    }
                    else
                    {
                        audiosource.volume = MainSettings.Instance.musicVolume;
                    }


                }
            }
        }
        //this fixed the problem with inability to reload when usign Instantiate(x,y,Z)
        public List<AssetBundle> loadedBundles = new List<AssetBundle>(); //Lists in C# can hold a number of Dataypes.
        // In this case we will hold a list AssetsBundles that are loaded.
        // Now When we load Scenes or items we need to unload the bundle BEFORE proper loading.
        //Unloading has to be forced.
        IEnumerator unloadAssetBundles()
        {
            if (loadedBundles.Count > 0)
            {
                loadedBundles.ForEach(unloadBundles);  //if we have loaded a bundle previosly lets unload it.
                                                       // There is a lot of power in this line. It tells  C# to go through the list passsing
                                                       // each bundle individially to the unloadBundles function.
            }
            loadedBundles.Clear();  // Then we need to clear the list so we have not a big list of unloaded bundles!
            yield return Resources.UnloadUnusedAssets();
            GC.Collect();  //Force the Garbage Collector to unload stuff now.
        }
        void unloadBundles(AssetBundle assetBundle)
        {
            if (assetBundle != null)
            {

                Debug.Log(assetBundle + " unloaded");
                assetBundle.Unload(true); //unload the AssetBundle itself forcing.
                assetBundle = null;
            }
        }

        /// <summary>
        /// Callers yield on this and then read loadedAsset; the prefab is not instantiated here. No
        /// previous bundle is unloaded first, so a bundle still in loadedBundles cannot be loaded
        /// again.
        /// </summary>
        public IEnumerator loadAssetAsync(string assetName, string bundlePath)
        {
            GameObject emptyCanvas = Instantiate(faderCanvas); //instantiate the FaderCanvas prefab
            AssetBundleCreateRequest bundleRequest = AssetBundle.LoadFromFileAsync(rootBundlePath + bundlePath);
            while (!bundleRequest.isDone)
            {
                yield return null;
            }

            if (bundleRequest.assetBundle == null)
            {
                Debug.Log("Failed to load AssetBundle!");
                yield return emptyCanvas.GetComponent<FaderCanvas>().FadeOut();
                yield break;
            }
            //The assetName is case sensitive. So use the Editor to copy
            //The original asset name
            AssetBundleRequest assetLoadRequest = bundleRequest.assetBundle.LoadAssetAsync<GameObject>(assetName);


            yield return assetLoadRequest;
            // Null when the bundle holds no GameObject of that exact name.
            loadedAsset = (GameObject)assetLoadRequest.asset;
            loadedBundles.Add(bundleRequest.assetBundle);
            Debug.Log(bundleRequest.assetBundle + " loaded");

            Destroy(emptyCanvas); //get rid of the duplicated faderCanvas
            yield return Instantiate(faderCanvas).GetComponent<FaderCanvas>().FadeOut();
        }

        public bool bgMusicIsOn = true;
    }

}
