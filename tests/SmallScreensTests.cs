/*
 * Checks several small components, each built with Host.Build in its own test: back-to-menu
 * buttons, version comparison, image fitting to text, tooltip hover and the demo cube's gaze and
 * click.
 */
using DG.Tweening;
using lib;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class SmallScreensTests : EngineTest
    {
        [Fact]
        public void BackToMenuButtonsLoadMain()
        {
            Button back = null, pauseBack = null;
            Host.Build(() =>
            {
                back = UI("Back", null, typeof(Button)).GetComponent<Button>();
                // The component's handler is added as the button's listener, so Host.Click calls
                // it.
                back.onClick.AddListener(back.gameObject.AddComponent<UIInteraction>().OnBackToMenu);
            });
            Host.Click(back.gameObject);
            Host.Frame();
            Assert.Equal("main", SceneManager.GetActiveScene().name);
            // The button is gone because loading main replaced the scene it was built in.
            Assert.Null(GameObject.Find("Back"));

            // Tour is loaded first so the second button also starts from a scene other than main.
            SceneManager.LoadScene("Tour");
            Host.Frame();
            Host.Build(() =>
            {
                pauseBack = UI("PauseBack", null, typeof(Button)).GetComponent<Button>();
                pauseBack.onClick.AddListener(pauseBack.gameObject.AddComponent<UIManager>().BackToMainMenu);
            });
            Host.Click(pauseBack.gameObject);
            Host.Frame();
            Assert.Equal("main", SceneManager.GetActiveScene().name);
            Assert.Null(GameObject.Find("PauseBack"));
        }

        [Fact]
        public void VersionsAreOrderedPartByPart()
        {
            Assert.True(VersionCompare.IsVersionLater("1.10", "1.9"));
            Assert.False(VersionCompare.IsVersionLater("1.9", "1.10"));
            // Equal versions count as later.
            Assert.True(VersionCompare.IsVersionLater("1.2", "1.2"));
            // An extra zero part makes "1.0" later than "1". However, "1" is not later than
            // "1.0.1".
            Assert.True(VersionCompare.IsVersionLater("1.0", "1"));
            Assert.False(VersionCompare.IsVersionLater("1", "1.0.1"));
            // A part that is not a number is skipped.
            Assert.False(VersionCompare.IsVersionLater("1.beta.2", "1.0.3"));
        }

        [Fact]
        public void TextFitImageFollowsItsTextAfterTheFrame()
        {
            FitImageSize fit = null;
            Host.Build(() =>
            {
                fit = new GameObject("Fit").AddComponent<FitImageSize>();
                fit.MyScaleImg = UI("Image", null, typeof(Image)).GetComponent<Image>();
                fit.TextToFollow = UI("Text", null, typeof(Text)).GetComponent<Text>();
            });
            fit.TextToFollow.rectTransform.sizeDelta = new Vector2(300, 40);
            // The call goes through the static MyVars; the sizes are checked only after
            // Host.Frame, as the method's effect is expected once the frame has run.
            FitImageSize.MyVars.FitImageToText();
            Host.Frame();
            Assert.Equal(new Vector2(4.7f, 1.15f), fit.MyScaleImg.rectTransform.sizeDelta);
        }

        [Fact]
        public void HoverShowsAndHidesTheTooltip()
        {
            GameObject item = null, tooltip = null;
            Host.Build(() =>
            {
                tooltip = UI("Tooltip", null, typeof(CanvasGroup));
                tooltip.SetActive(false);
                item = UI("Teleport", null, typeof(OverTeleport));
                item.GetComponent<OverTeleport>().MyOnOverImage = tooltip;
            });
            // Alpha is set to 0 first so the test observes it rise to 1 after the hover.
            tooltip.GetComponent<CanvasGroup>().alpha = 0;
            Host.PointerEnter(item);
            Host.Advance(0.6f);
            Assert.True(tooltip.activeSelf);
            Assert.Equal(1f, tooltip.GetComponent<CanvasGroup>().alpha);
            Host.PointerExit();
            Host.Frame();
            Assert.False(tooltip.activeSelf);
            Assert.Equal(0f, tooltip.GetComponent<CanvasGroup>().alpha);
        }

        [Fact]
        public void DemoCubeTurnsGreenWhenGazedAtAndMovesWhenClicked()
        {
            ResonanceAudioDemoCubeController cube = null;
            Host.Build(() =>
            {
                var manager = new GameObject("Demo").AddComponent<ResonanceAudioDemoManager>();
                manager.mainCamera = new GameObject("Camera").AddComponent<Camera>();
                cube = new GameObject("Cube", typeof(MeshRenderer), typeof(BoxCollider)).AddComponent<ResonanceAudioDemoCubeController>();
                cube.transform.localPosition = new Vector3(0, 0, 3);
                manager.cube = cube;
            });
            Host.Frame();
            // A cube at z = 3 lies on the new camera's forward axis, so after a frame it is gazed
            // at and green.
            Material material = cube.GetComponent<Renderer>().material;
            Assert.Equal(Color.green, material.color);

            // Holding the button for one frame moves the cube. Its new distance from the origin
            // falls between 1.5 and 3.5 × 1.5 = 5.25.
            Input.SetMouseButton(0, true);
            Host.Frame();
            Input.SetMouseButton(0, false);
            Vector3 moved = cube.transform.localPosition;
            Assert.NotEqual(new Vector3(0, 0, 3), moved);
            Assert.InRange(moved.magnitude, 1.5f, 3.5f * 1.5f);

            // Away from the gaze the cube is red and a click leaves it where it is.
            Host.Frame();
            Assert.Equal(Color.red, material.color);
            Input.SetMouseButton(0, true);
            Host.Frame();
            Assert.Equal(moved, cube.transform.localPosition);
            Assert.Empty(Host.Errors);
        }
    }
}
