using System.Collections.Generic;
using System.IO;
using lib;
using UMP;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class VideoGalleryTests : EngineTest
    {
        UniversalMediaPlayer player;
        VideoControllersScript controls;
        Text label, subs;
        GameObject content, play, next, previous, stereo, zoomIn, zoomOut;

        /// <summary>The category menu's button, then the gallery of, of which the files are present.</summary>
        void Build(params string[] files)
        {
            string root = Path.Combine(Application.persistentDataPath, "content");
            foreach (string file in files)
            {
                Directory.CreateDirectory(Path.Combine(root, file.Split('/')[0]));
                File.Copy(Path.Combine(Application.dataPath, "A1", "Video1.mp4"), Path.Combine(root, file + ".mp4"));
            }
            GameObject category = null;
            Host.Build(() =>
            {
                new GameObject("Managers", typeof(MainSettings)).GetComponent<MainSettings>().DEFAULT_PATH = root;
                category = new GameObject("Videos", typeof(Button), typeof(SetVideoCategory));
                category.GetComponent<SetVideoCategory>().currentVideoCategory = "Video";
                category.GetComponent<Button>().onClick.AddListener(category.GetComponent<SetVideoCategory>().Click);
            });
            Host.Click(category);

            GameObject thumb = Host.Prefab("Thumb", typeof(RectTransform), typeof(Button), typeof(thumbContainer));
            thumb.GetComponent<thumbContainer>().thumbBack = UI("Back", thumb.transform, typeof(Image)).GetComponent<Image>();
            thumb.GetComponent<thumbContainer>().videoThumb = UI("Picture", thumb.transform, typeof(Image)).GetComponent<Image>();
            Host.Build(() =>
            {
                Transform canvas = UI("Canvas", null, typeof(Canvas)).transform;
                player = UI("Player", canvas, typeof(UniversalMediaPlayer)).GetComponent<UniversalMediaPlayer>();
                GameObject bars = UI("Bars", canvas, typeof(BarController));
                bars.GetComponent<BarController>().topBar = UI("TopBar", canvas);
                bars.GetComponent<BarController>().controlBarVideoPlayer = UI("ControlBar", canvas);
                subs = UI("Subs", canvas, typeof(Text)).GetComponent<Text>();
                var displayer = UI("Subtitles", canvas, typeof(SubtitleDisplayer)).GetComponent<SubtitleDisplayer>();
                displayer.subsText = subs;
                displayer.myVideoPlayerPlugin = player.gameObject;

                Transform view = UI("Scroll View", canvas).transform;
                ((RectTransform)view).sizeDelta = new Vector2(300, 400);
                content = UI("Content", UI("Viewport", view).transform, typeof(SetThumbs));
                var thumbs = content.GetComponent<SetThumbs>();
                thumbs.thumbContainer = thumb;
                thumbs.VideoThumbs = new[] { new Sprite { name = "A-1" }, new Sprite { name = "A-2" }, new Sprite { name = "A-3" } };
                thumbs.downloadedVideos = new List<string>();

                controls = UI("Controls", canvas, typeof(VideoControllersScript)).GetComponent<VideoControllersScript>();
                Button Button(string name) => UI(name, canvas, typeof(Image), typeof(Button)).GetComponent<Button>();
                controls.playBtn = Button("Play");
                controls.pauseBtn = Button("Pause");
                controls.nextVideoBtn = Button("Next");
                controls.previousVideoBtn = Button("Previous");
                controls.StereoscopicBtn = Button("Stereo");
                controls.StereoscopicBtn.targetGraphic = controls.StereoscopicBtn.GetComponent<Image>();
                controls.zoomIn = Button("ZoomIn");
                controls.zoomOut = Button("ZoomOut");
                controls.zoomIn.onClick.AddListener(controls.FullScreen);
                controls.zoomOut.onClick.AddListener(controls.ExitFullScreen);
                controls.subsSwitchBtn = UI("SubsSwitch", canvas);
                controls.subsPanel = UI("SubsPanel", canvas);
                controls.playButton = controls.playBtn.gameObject;
                controls.pauseButton = controls.pauseBtn.gameObject;
                controls.myVideoPlayer = player.gameObject;
                controls.myVideoPlayerProjector = UI("Projector", canvas, typeof(RawImage)).GetComponent<RawImage>();
                ((RectTransform)controls.myVideoPlayerProjector.transform).sizeDelta = new Vector2(640, 360);
                controls.timeProgress = UI("Time", canvas, typeof(Text)).GetComponent<Text>();
                controls.contentGameObject = content;
            });
            player.AddEndReachedEvent(controls.OnVideoComplete);
            (play, next, previous, stereo) = (controls.playBtn.gameObject, controls.nextVideoBtn.gameObject, controls.previousVideoBtn.gameObject, controls.StereoscopicBtn.gameObject);
            (zoomIn, zoomOut, label) = (controls.zoomIn.gameObject, controls.zoomOut.gameObject, controls.timeProgress);
            Host.Frame();
        }

        GameObject Thumb(string name) => content.transform.Find(name).gameObject;
        Color32 Back(string name) => Thumb(name).GetComponent<thumbContainer>().thumbBack.color;

        [Fact]
        public void ThumbnailsPlayNextBlinkLabelFullScreenAndAutoAdvance()
        {
            Build("A1/Video1", "A1/SVideo1", "A3/Video3");
            Assert.False(Thumb("A-2").GetComponent<Button>().interactable);
            Assert.Equal(150, ((Color32)Thumb("A-2").GetComponent<thumbContainer>().videoThumb.color).a);
            Assert.True(Thumb("A-3").GetComponent<Button>().interactable);
            Assert.EndsWith("/A1/Video1.mp4", player.Path);
            Assert.False(previous.GetComponent<Button>().interactable);
            Assert.True(stereo.activeSelf);

            Host.Advance(0.5f);
            Assert.Equal(255, Back("A-1").a);
            Host.Advance(1);
            Assert.Equal(100, Back("A-1").a);
            Assert.Equal("<color=#00ffffff>00:01 / </color>00:06", label.text);
            Assert.Equal("Hello, class.", subs.text.Trim());

            Host.Click(next);
            Assert.EndsWith("/A3/Video3.mp4", player.Path);
            Assert.Equal(new Color32(255, 255, 255, 255), Back("A-1"));
            Assert.False(next.GetComponent<Button>().interactable);
            Assert.False(stereo.activeSelf);

            Host.Click(Thumb("A-2"));
            Assert.EndsWith("/A3/Video3.mp4", player.Path);
            Host.Click(Thumb("A-1"));
            Assert.EndsWith("/A1/Video1.mp4", player.Path);

            Host.Click(zoomIn);
            Assert.Equal(new Vector2(1777, 1000), ((RectTransform)controls.myVideoPlayerProjector.transform).sizeDelta);
            Assert.True(zoomOut.activeSelf);
            Host.Click(zoomOut);
            Assert.Equal(new Vector2(640, 360), ((RectTransform)controls.myVideoPlayerProjector.transform).sizeDelta);

            // At the end of A-1 the next video plays; at the end of the last one the player stops.
            Assert.True(Host.RunUntil(() => player.Path.EndsWith("/A3/Video3.mp4"), 7));
            Assert.True(Host.RunUntil(() => play.activeSelf, 7));
            Assert.Equal("<color=#00ffffff>00:00 / </color>00:06", label.text);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void PauseOrNextDuringTheStereoscopicSwitchKeepsThePictureAndTheButton()
        {
            Build("A1/Video1", "A1/SVideo1", "A3/Video3");
            Color32 white = new Color32(255, 255, 255, 255);
            Host.Click(stereo);
            Host.Click(controls.pauseBtn.gameObject);
            Host.Advance(1);
            Assert.Equal(white, (Color32)controls.myVideoPlayerProjector.color);
            Assert.True(controls.StereoscopicBtn.interactable);
            Host.Click(stereo);
            Host.Click(next);
            Host.Advance(1);
            Assert.Equal(white, (Color32)controls.myVideoPlayerProjector.color);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void WithNoVideoPresentNothingPlaysAndTheOptionalButtonsHide()
        {
            Build();
            Assert.False(Thumb("A-1").GetComponent<Button>().interactable);
            Assert.False(controls.pauseBtn.interactable);
            Assert.False(stereo.activeSelf);
            Assert.False(controls.subsSwitchBtn.activeSelf);
            Host.Advance(1);
            Assert.False(player.IsPlaying);
            Assert.Empty(Host.Errors);
        }
    }
}
