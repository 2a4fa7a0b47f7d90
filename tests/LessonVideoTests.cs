/*
 * Drives the lesson video scene end to end. Build copies one clip under two names into a content
 * folder under the persistent data path and points MainSettings at that folder. Inside Host.Build
 * it wires the player, subtitle displayer, play/pause/stop buttons, stereo switch, bar controller
 * and progress slider to one another, then runs a frame. Each test moves engine time forward with
 * Host.Advance and reads the subtitle text, player time and path, slider value and bar position.
 * The fields are assigned only inside Build's callback, so Build must run before any of them is
 * read.
 */
using System.IO;
using lib;
using UMP;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class LessonVideoTests : EngineTest
    {
        UniversalMediaPlayer player;
        ActivityData data;
        Text subs;
        GameObject slider, stereo, screen, topBar, play, pause, stop;

        /// <summary>The lesson video scene: the 6 s video with subtitles at 0.5-2 s and 3-5 s, and its stereo copy.</summary>
        void Build(string stereoscopicPath, string lineEnd = "\r\n")
        {
            string root = Path.Combine(Application.persistentDataPath, "content");
            Directory.CreateDirectory(Path.Combine(root, "A1"));
            // Both names are copies of the same Video1.mp4. Switching to the stereo path therefore
            // plays identical content, and the subtitle timings still line up.
            foreach (string name in new[] { "Video1", "SVideo1" })
            {
                File.Copy(Path.Combine(Application.dataPath, "A1", "Video1.mp4"), Path.Combine(root, "A1", name + ".mp4"));
            }
            // LessonMenu is registered as a bare scene so the end of the activity has a scene to
            // load; the first test waits for it by name.
            Host.Scenes["LessonMenu"] = () => new GameObject("Lesson menu");
            AssetBundleTests.CreateManagers().LessonBundlePath = "Lesson1";
            Directory.CreateDirectory(Path.Combine(root, "Lesson1"));
            MainSettings.Instance.DEFAULT_PATH = root;
            Host.Build(() =>
            {
                data = new GameObject("SceneData").AddComponent<SceneData>().activityData;
                Transform canvas = UI("Canvas", null, typeof(Canvas)).transform;
                player = UI("Player", canvas, typeof(UniversalMediaPlayer)).GetComponent<UniversalMediaPlayer>();
                screen = UI("Screen", canvas, typeof(RawImage), typeof(BarController));
                topBar = UI("TopBar", canvas);
                screen.GetComponent<BarController>().topBar = topBar;
                subs = UI("Subs", canvas, typeof(Text)).GetComponent<Text>();
                var displayer = UI("Subtitles", canvas, typeof(SubtitleDisplayer), typeof(startSubs)).GetComponent<SubtitleDisplayer>();
                // Replacing CRLF with lineEnd lets a test feed the same subtitle file with other
                // line endings. The default "\r\n" leaves the text as read.
                displayer.Subtitle = new TextAsset(File.ReadAllText(Path.Combine(Application.dataPath, "Resources", "subs", "Video", "A-1.txt")).Replace("\r\n", lineEnd));
                displayer.subsText = subs;
                displayer.myVideoPlayerPlugin = player.gameObject;

                var handler = UI("Handler", canvas, typeof(VideoPlayerHandler)).GetComponent<VideoPlayerHandler>();
                handler.videoPath = "A1/Video1.mp4";
                handler.stereoscopicPath = stereoscopicPath;
                handler.videoPlayer = player.gameObject;
                handler.subsText = subs;
                play = UI("Play", canvas, typeof(Button));
                pause = UI("Pause", canvas, typeof(Button));
                stop = UI("Stop", canvas, typeof(Button));
                handler.playButton = play.GetComponent<Button>();
                handler.pauseButton = pause.GetComponent<Button>();
                handler.stopButton = stop.GetComponent<Button>();
                stereo = UI("Stereo", canvas, typeof(Image), typeof(Button), typeof(VideoSwitch));
                stereo.GetComponent<Button>().targetGraphic = stereo.GetComponent<Image>();
                handler.stereoscopicButton = stereo.GetComponent<Button>();
                var sw = stereo.GetComponent<VideoSwitch>();
                sw.videoPlayerHandler = handler;
                sw.subtitleDisplayer = displayer;
                sw.videoProjector = screen.GetComponent<RawImage>();
                sw.playButton = play;
                sw.pauseButton = pause;

                var progress = UI("Progress", canvas, typeof(ProgressHandler)).GetComponent<ProgressHandler>();
                slider = UI("Slider", canvas, typeof(Slider), typeof(OnSliderChangePosition));
                ((RectTransform)slider.transform).sizeDelta = new Vector2(100, 10);
                progress.videoPlayer = player.gameObject;
                progress.mySlider = slider.GetComponent<Slider>();
            });
            // A single frame lets the built components start before a test begins advancing time.
            Host.Frame();
        }

        /// <summary>
        /// Trimmed so that line breaks left around a cue do not affect equality checks.
        /// </summary>
        string Subs => subs.text.Trim();

        [Fact]
        public void PlaysWithSubtitlesSeeksSwitchesHidesBarsAndEndsTheActivity()
        {
            Build("A1/SVideo1.mp4");
            Host.Advance(1);
            Assert.Equal("Hello, class.", Subs);
            Host.Advance(1.5f);
            // At 2.5 s the first cue (0.5–2 s) has ended and the second (3–5 s) has not begun, so
            // the text is empty.
            Assert.Equal("", Subs);
            Host.Advance(1.5f);
            Assert.Equal("Let us begin.", Subs);
            // At 4 s of a 6 s clip the slider reads 4/6 ≈ 0.67, compared to two decimals.
            Assert.Equal(4f / 6, slider.GetComponent<Slider>().value, 2);

            // A press at a quarter of the slider seeks to 1.5 s.
            Host.PointerDown(slider, new Vector2(-25, 0));
            Host.PointerUp(slider, new Vector2(-25, 0));
            Host.Frame();
            // The 40 ms upper margin allows for playback during the frame after the seek.
            Assert.InRange(player.Time, 1500, 1540);
            Assert.Equal("Hello, class.", Subs);

            Host.Click(stereo);
            Host.Advance(0.6f);
            Assert.EndsWith("A1/SVideo1.mp4", player.Path);
            // Switching keeps the position. The 1.5 s seek plus the 0.6 s advanced puts the time
            // at about 2.1 s on the stereo file.
            Assert.InRange(player.Time, 2100, 2200);
            Assert.Equal(new Color32(116, 116, 116, 255), (Color32)stereo.GetComponent<Image>().color);
            Host.Advance(1.5f);
            Assert.Equal("Let us begin.", Subs);

            // The bars have slid out after timeToHide; a click brings them back.
            Assert.Equal(640f, topBar.transform.localPosition.y, 1);
            Host.Click(screen);
            Host.Advance(1.5f);
            Assert.Equal(457f, topBar.transform.localPosition.y, 1);

            // RunUntil allows up to 5 s for the clip to end and LessonMenu to load. The SceneData
            // must then record completion with exactly one attempt.
            Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "LessonMenu", 5));
            Assert.True(data.isCompleted);
            Assert.Equal(1, data.attempts);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void PauseHoldsTheTimeStopRewindsAndPlayResumesTheSubtitles()
        {
            // Subtitles saved with plain line feeds.
            Build("", "\n");
            // An empty stereoscopic path leaves the stereo button inactive.
            Assert.False(stereo.activeSelf);
            Host.Advance(1);
            Host.Click(pause);
            Host.Advance(2);
            // Pause holds the time near 1 s even though 2 more seconds pass, and the pause button
            // hides while paused.
            Assert.InRange(player.Time, 1000, 1040);
            Assert.False(pause.activeSelf);

            Host.Click(stop);
            // Stop clears the current subtitle. After Play, 3.5 s into the restarted clip falls in
            // the 3–5 s cue.
            Assert.Equal("", Subs);
            Host.Click(play);
            Host.Advance(3.5f);
            Assert.Equal("Let us begin.", Subs);
            Assert.True(pause.activeSelf);
            Assert.Empty(Host.Errors);
        }
    }
}
