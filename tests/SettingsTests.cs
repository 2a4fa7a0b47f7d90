/*
 * Tests the settings screen. The constructor resets the static slider flags, creates the lesson
 * folder that quitting returns to, registers a Settings scene built from the Adventure helpers and
 * a bare LessonMenu, and loads Settings. Tests act on SettingsManager.MyVars and read the audio
 * mixer, PlayerPrefs and QualitySettings. To check saved values they reload the scene and call
 * LoadPlayerPref.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Adventure;

namespace Game.Tests
{
    public class SettingsTests : EngineTest
    {
        public SettingsTests()
        {
            // The lesson bundle that quitting goes back to.
            CreateManagers().pathToLoadFrom = Application.persistentDataPath + "/";
            System.IO.Directory.CreateDirectory(Application.persistentDataPath + "/Lesson6/lesson6");
            // These flags are static, so they outlive scene loads; resetting them keeps one test's
            // mute state from reaching the next.
            SettingsManager.Slider01_bool = SettingsManager.Slider02_bool = SettingsManager.Slider03_bool = false;
            Host.Scenes["Settings"] = () => Settings(Sounds(null).transform, MainCamera(null));
            Host.Scenes["LessonMenu"] = () => new GameObject("LessonMenu");
            SceneManager.LoadScene("Settings");
            Host.Frame();
        }

        static SettingsManager S => SettingsManager.MyVars;

        static float Mixer(string name)
        {
            // Reads an exposed mixer parameter, in decibels.
            S.audioMixer.GetFloat(name, out float v);
            return v;
        }

        /// <summary>
        /// The frame after the click lets anything the click scheduled take effect before
        /// assertions.
        /// </summary>
        static void Click(GameObject button)
        {
            Host.Click(button);
            Host.Frame();
        }

        [Fact]
        public void VolumesAreSavedInDecibelsMutedRestoredAndQuitLoadsTheLessonMenu()
        {
            S.Slider_02.value = -10;
            Assert.Equal(-10, Mixer("MusicVolume"));
            S.Slider_02.value = -30;
            // -30 is written to the mixer as -80 and shows the muted sprite. The saved preference
            // keeps the last audible value, -10.
            Assert.Equal(-80, Mixer("MusicVolume"));
            Assert.Equal("muted", S.Slider_02_btn.GetComponent<Image>().sprite.name);
            Assert.Equal(-10, PlayerPrefs.GetFloat("MusicVolume"));

            // A new settings screen reads the saved volume back.
            SceneManager.LoadScene("Settings");
            Host.Frame();
            S.LoadPlayerPref();
            Assert.Equal(-10, S.Slider_02.value);
            Assert.Equal(-10, Mixer("MusicVolume"));
            Assert.Equal("unmuted", S.Slider_02_btn.GetComponent<Image>().sprite.name);

            // Master mute holds the slider at -80 and gives the old value back.
            S.Slider_01.value = -5;
            // Muting master drives the mixer to -80 and locks the slider; a value set while muted
            // does not reach the mixer. Unmuting restores -5, not -12.
            Click(S.Slider_01_btn);
            Assert.Equal(-80, Mixer("MasterVolume"));
            Assert.False(S.Slider_01.interactable);
            S.Slider_01.value = -12;
            Assert.Equal(-80, Mixer("MasterVolume"));
            Click(S.Slider_01_btn);
            Assert.Equal(-5, Mixer("MasterVolume"));
            Assert.Equal(-5, S.Slider_01.value);
            Assert.True(S.Slider_01.interactable);
            Assert.Equal(-5, PlayerPrefs.GetFloat("MasterVolume"));

            SaveMyData.MyVars.MenuLoadedOnce = true;
            // Quitting must load LessonMenu within 2 s and clear MenuLoadedOnce.
            S.MyAppQuit();
            Host.Advance(2);
            Assert.Equal("LessonMenu", SceneManager.GetActiveScene().name);
            Assert.False(SaveMyData.MyVars.MenuLoadedOnce);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void QualityPresetsSwitchEffectsAndPostProcessingAndAreSaved()
        {
            PostProcessLayer layer = S.MyMainCamera.GetComponent<PostProcessLayer>();
            // Preset 0 turns off the effect objects and both post-processing components, disables
            // its own button and sets quality level 0.
            Click(S.QualityOptions[0]);
            Assert.False(S.EffeQualityObjects[0].activeSelf);
            Assert.False(layer.enabled);
            Assert.False(S.MyMainCamera.GetComponent<PostProcessVolume>().enabled);
            Assert.False(S.QualityOptions[0].GetComponent<Button>().interactable);
            Assert.Equal(0, QualitySettings.GetQualityLevel());

            // Preset 1 brings the effects back but keeps post-processing off. Button 0 is enabled
            // again, so only the current preset's button is disabled.
            Click(S.QualityOptions[1]);
            Assert.True(S.EffeQualityObjects[0].activeSelf);
            Assert.False(layer.enabled);
            Assert.True(S.QualityOptions[0].GetComponent<Button>().interactable);

            Click(S.QualityOptions[2]);
            Assert.True(S.EffeQualityObjects[0].activeSelf);
            Assert.True(layer.enabled && S.MyMainCamera.GetComponent<PostProcessVolume>().enabled);
            // The chosen preset is stored under "QualityInt" and applied to QualitySettings.
            Assert.Equal(2, PlayerPrefs.GetInt("QualityInt"));
            Assert.Equal(2, QualitySettings.GetQualityLevel());

            // The preset comes back with the next screen.
            SceneManager.LoadScene("Settings");
            Host.Frame();
            S.LoadPlayerPref();
            Assert.False(S.QualityOptions[2].GetComponent<Button>().interactable);
            Assert.Equal(2, SettingsManager.QualityInt);
            Assert.Empty(Host.Errors);
        }
    }
}
