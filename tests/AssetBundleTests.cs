/*
 * Tests of the asset bundle loader. CreateManagers builds the persistent Managers object and gives
 * its loader a FaderCanvas prefab, and AdventureTests reuses it. The constructor points the loader
 * at a lesson folder under persistentDataPath and registers two small scenes: a menu with a
 * SceneLoader button and a WordSearch scene with two audio sources. The tests then start loads
 * with loadScene or loadAssetAsync and check which scenes stay loaded, the fader's alpha during a
 * transition, the volumes applied from MainSettings, a missing bundle, and the lifetime of a
 * loaded asset.
 */
using System.IO;
using System.Linq;
using lib;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class AssetBundleTests : EngineTest
    {
        /// <summary>The persistent managers of the app's first scene: events, settings and the bundle loader.</summary>
        internal static AssetBundleLoader CreateManagers()
        {
            // Assigned inside the Build callback and read only after Build returns.
            GameObject managers = null;
            Host.Build(() =>
            {
                managers = new GameObject("Managers", typeof(EventManager), typeof(MainSettings), typeof(AssetBundleLoader));
                // DontDestroyOnLoad keeps the managers alive through every scene load the tests
                // start.
                Object.DontDestroyOnLoad(managers);
            });
            GameObject fader = Host.Prefab("FaderCanvas", typeof(Canvas), typeof(CanvasGroup), typeof(FaderCanvas));
            // The prefab's canvas group is wired by hand; the tests read a fader's alpha through
            // this field.
            fader.GetComponent<FaderCanvas>().canvasGroup = fader.GetComponent<CanvasGroup>();
            var loader = managers.GetComponent<AssetBundleLoader>();
            loader.faderCanvas = fader;
            return loader;
        }

        readonly AssetBundleLoader loader;

        public AssetBundleTests()
        {
            loader = CreateManagers();
            // Lesson bundles live under the loader's path; the lesson menu holds a SceneLoader with no bundle of its own.
            loader.pathToLoadFrom = Application.persistentDataPath + "/";
            loader.LessonBundlePath = "Lesson6/lesson6";
            // Only this lesson folder is created; the missing-bundle test relies on
            // "Lesson6/missing" not existing.
            Directory.CreateDirectory(loader.pathToLoadFrom + loader.LessonBundlePath);
            Host.Scenes["LessonMenu"] = () =>
            {
                var go = new GameObject("Go", typeof(RectTransform), typeof(SceneLoader));
                // Clicking this object is expected to load WordSearch.
                go.GetComponent<SceneLoader>().sceneName = "WordSearch";
            };
            Host.Scenes["WordSearch"] = () =>
            {
                // Each clip is 800 samples at 8000 Hz, 0.1 s; the first test expects Click,
                // holding "fx_click", to get the SFX volume and Music the music volume.
                new GameObject("Click", typeof(AudioSource)).GetComponent<AudioSource>().clip = AudioClip.Create("fx_click", 800, 1, 8000, false);
                new GameObject("Music", typeof(AudioSource)).GetComponent<AudioSource>().clip = AudioClip.Create("theme", 800, 1, 8000, false);
            };
        }

        static string Loaded() => string.Join(" ", Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name));

        [Fact]
        public void SceneLoaderClickFadesToItsSceneFromTheLessonBundleAndSetsVolumes()
        {
            MainSettings.Instance.SFXVolume = 0.3f;
            MainSettings.Instance.musicVolume = 0.6f;
            int sounds = 0;
            // Counts every SoundClipEvent raised; the click must raise exactly one.
            EventManager.Instance.AddListener<SoundClipEvent>(e => sounds++);
            loader.loadScene("LessonMenu", loader.LessonBundlePath);
            Host.Advance(2);
            Assert.Equal("Main LessonMenu", Loaded());

            Host.Click(GameObject.Find("Go"));
            Assert.Equal(1, sounds);
            Host.Frame(5);
            // Five frames after the click a fader has started to fade in.
            Assert.True(Object.FindObjectOfType<FaderCanvas>().canvasGroup.alpha > 0);
            // From the end of the fade-in to the start of the fade-out a fader at alpha 1 covers every frame.
            float[] Alphas() => Object.FindObjectsOfType<FaderCanvas>().Select(f => f.canvasGroup.alpha).ToArray();
            // Waits until some fader reaches alpha 1.
            Assert.True(Host.RunUntil(() => Alphas().Contains(1f), 1));
            // The loop runs until any fader drops below 1, and each frame before that must still
            // show one at 1; an empty list fails the Contains, and 100 frames bound the wait.
            for (int frame = 0; !Alphas().Any(a => a < 1); frame++)
            {
                Assert.Contains(1f, Alphas());
                Assert.True(frame < 100);
                Host.Frame();
            }
            Host.Advance(2);

            // The old menu is unloaded, WordSearch is the active scene, and after the transition
            // no fader is left.
            Assert.Equal("Main WordSearch", Loaded());
            Assert.Equal("WordSearch", SceneManager.GetActiveScene().name);
            Assert.Null(GameObject.Find("Go"));
            Assert.Equal(0.3f, GameObject.Find("Click").GetComponent<AudioSource>().volume);
            Assert.Equal(0.6f, GameObject.Find("Music").GetComponent<AudioSource>().volume);
            // Exactly one bundle stays loaded, the lesson's.
            Assert.Equal("lesson6", loader.loadedBundles.Single().name);
            Assert.Null(Object.FindObjectOfType<FaderCanvas>());
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void MenuVRLoadsTheLoadingSceneFirstAndTheNextLoadUnloadsBoth()
        {
            Directory.CreateDirectory(loader.pathToLoadFrom + "Assets/bookmenu");
            loader.loadScene("MenuVR", "Assets/bookmenu");
            Host.Advance(2);
            // Loading MenuVR brings in a Loading scene first, with MenuVR as the active one.
            Assert.Equal("Main Loading MenuVR", Loaded());
            Assert.Equal("MenuVR", SceneManager.GetActiveScene().name);

            loader.loadScene("WordSearch", loader.LessonBundlePath);
            Host.Advance(2);
            // A plain load afterwards unloads both Loading and MenuVR.
            Assert.Equal("Main WordSearch", Loaded());

            // A load that keeps the open scenes, then one that unloads every one of them.
            loader.loadScene("MenuVR", "Assets/bookmenu");
            Host.Advance(2);
            // Passing false keeps the open scenes, so LessonMenu joins Loading and MenuVR; the
            // next plain load unloads all three.
            loader.loadScene("LessonMenu", loader.LessonBundlePath, false);
            Host.Advance(2);
            Assert.Equal("Main Loading MenuVR LessonMenu", Loaded());
            loader.loadScene("WordSearch", loader.LessonBundlePath);
            Host.Advance(2);
            Assert.Equal("Main WordSearch", Loaded());
        }

        [Fact]
        public void AMissingBundleKeepsTheSceneAndClearsTheFader()
        {
            loader.loadScene("LessonMenu", loader.LessonBundlePath);
            Host.Advance(2);
            // Loading an asset from a folder that does not exist must leave no fader and log no
            // error.
            loader.StartCoroutine(loader.loadAssetAsync("AudioClipsContainer", "Lesson6/missing"));
            Host.Advance(2);
            Assert.Null(Object.FindObjectOfType<FaderCanvas>());
            Assert.Empty(Host.Errors);

            loader.loadScene("WordSearch", "Lesson6/missing");
            Host.Advance(2);
            // A scene load from the missing bundle leaves the current scene in place.
            Assert.Equal("Main LessonMenu", Loaded());
            Assert.Null(Object.FindObjectOfType<FaderCanvas>());
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void LoadAssetAsyncLeavesTheShippedContainerWithItsClipsUntilTheNextSceneLoad()
        {
            // With an empty base path the bundle path is used as given; the test counts the
            // expected clips under Application.dataPath.
            loader.pathToLoadFrom = "";
            loader.LessonBundlePath = "Assets/assets";
            GameObject asset = null;
            loader.StartCoroutine(Wait());
            // The nested coroutine is awaited before loadedAsset is read, as the field holds the
            // result only once loading has finished.
            System.Collections.IEnumerator Wait()
            {
                yield return loader.loadAssetAsync("AudioClipsContainer", "Assets/assets");
                asset = loader.loadedAsset;
            }
            Host.Advance(2);

            Assert.Equal("AudioClipsContainer", asset.name);
            AudioClip clip = asset.transform.Find("L1W1").GetComponent<AudioSource>().clip;
            Assert.Equal(0.1f, clip.length, 3);
            // The container holds one child for each file in its folder.
            Assert.Equal(Directory.GetFiles(Application.dataPath + "/Assets/assets/AudioClipsContainer").Length, asset.transform.childCount);
            // The container's children are not found as active scene objects.
            Assert.Null(GameObject.Find("L1W1"));

            loader.loadScene("WordSearch", "Assets/assets");
            Host.Advance(2);
            // The next scene load destroys both the container and its clip; Unity's == reports
            // destroyed objects as null.
            Assert.True(asset == null && clip == null);
            Assert.Empty(Host.Errors);
        }
    }
}
