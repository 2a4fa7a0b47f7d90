/*
 * Builds the adventure's scene objects for tests, each as a named GameObject under an optional
 * parent, with fields and listeners wired as the scenes wire them. Most builders go through Go,
 * Off makes the object inactive, and Add, Button and Text return the single component asked for.
 * CreateManagers and Stage put run-wide objects in place inside Host.Build, while Sounds,
 * Settings, MainCamera, Exercise and Box make the pieces an exercise or screen needs.
 */
using System;
using lib;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

namespace Game.Tests
{
    /// <summary>The adventure's objects as its scenes hold them, wired as the scenes wire them.</summary>
    internal static class Adventure
    {
        internal static GameObject Go(string name, Transform parent, params System.Type[] types)
        {
            var go = new GameObject(name, types);
            // Passing false keeps the new object's local position, rotation and scale as they are
            // instead of keeping its world placement; a null parent leaves it at the root.
            go.transform.SetParent(parent, false);
            return go;
        }

        internal static GameObject Off(string name, Transform parent, params System.Type[] types)
        {
            GameObject go = Go(name, parent, types);
            go.SetActive(false);
            return go;
        }

        internal static T Add<T>(string name, Transform parent = null) where T : Component => Go(name, parent, typeof(T)).GetComponent<T>();

        internal static Button Button(string name, Transform parent, UnityAction onClick = null)
        {
            var b = Go(name, parent, typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>();
            if (onClick != null) b.onClick.AddListener(onClick);
            return b;
        }

        internal static Text Text(string name, Transform parent) => Go(name, parent, typeof(RectTransform), typeof(Text)).GetComponent<Text>();

        /// <summary>The run's managers: the bundle loader (from the lesson's bundle) and the adventure's save.</summary>
        internal static AssetBundleLoader CreateManagers()
        {
            AssetBundleLoader loader = AssetBundleTests.CreateManagers();
            // The lesson's bundle path is set on the loader that AssetBundleTests.CreateManagers
            // returns, after it is built.
            loader.LessonBundlePath = "Lesson6/lesson6";
            // DontDestroyOnLoad keeps the save object alive across scene loads for the rest of the
            // run.
            Host.Build(() => UnityEngine.Object.DontDestroyOnLoad(new GameObject("SaveMyData", typeof(SaveMyData))));
            return loader;
        }

        /// <summary>The sound manager, on the object tagged "AudioAll".</summary>
        internal static AudioClipManager Sounds(Transform parent)
        {
            GameObject go = Go("Sounds", parent, typeof(AudioClipManager), typeof(DestroyAudio));
            go.tag = "AudioAll";
            var sounds = go.GetComponent<AudioClipManager>();
            sounds.BgmusicAudioSource = Add<AudioSource>("Music", go.transform);
            // 80000 samples at 8000 Hz make a 10-second theme; the other clips hold 800 samples, a
            // tenth of a second each.
            sounds.BgmusicAudioSource.clip = AudioClip.Create("theme", 80000, 1, 8000, false);
            sounds.SoundsAudioSource = Add<AudioSource>("Fx", go.transform);
            sounds.PlayerSelectionSound = new[] { AudioClip.Create("daniel", 800, 1, 8000, false), AudioClip.Create("vicky", 800, 1, 8000, false) };
            sounds.Ex_AwardSound = AudioClip.Create("award", 800, 1, 8000, false);
            sounds.Ex_JokerSound = AudioClip.Create("joker", 800, 1, 8000, false);
            sounds.AmbientSoundExersices = AudioClip.Create("ambient", 800, 1, 8000, false);
            return sounds;
        }

        /// <summary>The settings screen over the main camera, with its three volume sliders wired.</summary>
        internal static SettingsManager Settings(Transform parent, GameObject mainCamera)
        {
            GameObject canvas = Go("SettingsCanvas", parent, typeof(Canvas), typeof(CanvasScaler));
            var s = canvas.AddComponent<SettingsManager>();
            s.audioMixer = new AudioMixer();
            s.MyMainCamera = mainCamera;
            s.levelContainer = canvas;
            s.EffeQualityObjects = new[] { Go("Effects", parent) };
            s.QualityOptions = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                // The copy is needed because a for loop has one variable for all its passes, so
                // each lambda capturing i would see 3 once the loop ends.
                int k = i;
                s.QualityOptions[i] = Button("Quality" + i, canvas.transform, () => s.QualitySelected(k)).gameObject;
            }
            Slider Volume(string name, UnityAction<float> set, out GameObject mute, UnityAction toggle)
            {
                var slider = Go(name, canvas.transform, typeof(RectTransform), typeof(Slider)).GetComponent<Slider>();
                // Each volume slider runs from -80 to 0, and every change goes to the matching
                // SettingsManager setter.
                slider.minValue = -80;
                slider.maxValue = 0;
                slider.onValueChanged.AddListener(set);
                mute = Button(name + "Mute", canvas.transform, toggle).gameObject;
                return slider;
            }
            s.Slider_01 = Volume("Master", s.SetMasterVolume, out s.Slider_01_btn, s.SetVolumeA_0);
            s.Slider_02 = Volume("Music", s.SetMusicVolume, out s.Slider_02_btn, s.SetVolumeB_0);
            s.Slider_03 = Volume("SFX", s.SetSFXVolume, out s.Slider_03_btn, s.SetVolumeC_0);
            // All three sliders share one muted sprite and one unmuted sprite.
            s.Slider_01_Ico_Muted = s.Slider_02_Ico_Muted = s.Slider_03_Ico_Muted = new Sprite { name = "muted" };
            s.Slider_01_Ico_UnMuted = s.Slider_02_Ico_UnMuted = s.Slider_03_Ico_UnMuted = new Sprite { name = "unmuted" };
            return s;
        }

        internal static GameObject MainCamera(Transform parent)
        {
            GameObject cam = Go("Main Camera", parent, typeof(Camera), typeof(PostProcessLayer), typeof(PostProcessVolume));
            cam.tag = "MainCamera";
            cam.transform.position = new Vector3(0, 0, -10);
            return cam;
        }

        /// <summary>
        /// An exercise played alone in the level's exercise area: the save, the sounds, the info panel,
        /// the exercise manager with its camera, and the map's manager left from the menu with the
        /// level played (0).
        /// </summary>
        internal static void Stage()
        {
            Host.Build(() =>
            {
                // Unlike CreateManagers, this save object is not marked DontDestroyOnLoad.
                new GameObject("SaveMyData", typeof(SaveMyData));
                MainCamera(null);
                Sounds(null);
                new GameObject("Info", typeof(InfoManager));
                // The map stays inactive; only its MenuManager is needed, through the static
                // MyVars.
                MenuManager.MyVars = Off("Map", null).AddComponent<MenuManager>();
                Add<ExManager>("ExManager").CameraTypes = new[] { new GameObject("ExVcam") };
            });
        }

        /// <summary>An exercise: its zoom, end and info buttons, award and joker, and info panel.</summary>
        internal static ExZoomIn Exercise(string name, Transform parent)
        {
            var z = Add<ExZoomIn>(name, parent);
            // The zoom child is found by its ExZoom tag rather than through a field on the
            // exercise.
            Go("Zoom", z.transform).tag = "ExZoom";
            z.EndEx = Button("EndEx", z.transform).gameObject;
            z.infoBtn = Button("InfoBtn", z.transform);
            z.Award = Off("Award", z.transform);
            z.BadAward = Off("Joker", z.transform);
            z.InfoEx = Off("InfoEx", z.transform);
            return z;
        }

        /// <summary>A 3D object with a box collider on the named layer.</summary>
        internal static GameObject Box(string name, Transform parent, Vector3 position, Vector3 size, string layer, params System.Type[] types)
        {
            GameObject go = Go(name, parent, types);
            go.transform.position = position;
            go.AddComponent<BoxCollider>().size = size;
            // The layer is looked up by its name, so the name must be one of the project's layers.
            go.layer = LayerMask.NameToLayer(layer);
            return go;
        }
    }
}
