/*
 * Runs the 360-degree tour flow end to end. The constructor creates the managers, writes two track
 * files and a PlayerPrefsX flag for unit 0 chapter 0, registers builders for MenuVR and
 * VideoPlayer360, and loads MenuVR through the AssetBundleLoader. BuildMenu offers the phone and
 * cardboard modes. BuildTour wires a VideoManager with its media player, narration source,
 * SubManager and AudioManager layers, plus a MobileVideoPanelController with three chapter
 * buttons. The tests pick a mode, use RunUntil to wait for the tour scene to play, then drive it
 * with engine time, touch taps, mouse presses, gyroscope rates and clicks. MainMenuManager's
 * static CurrentUnit, CurrentChapter and CurrentTrack carry the position between the two scenes.
 */
using System.IO;
using System.Linq;
using lib;
using TextEffects;
using UMP;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.XR;
using Xunit;

namespace Game.Tests
{
    /// <summary>The 360-degree tour: the mode choice of MenuVR, then the VideoPlayer360 scene with unit 0's chapter 0
    /// downloaded (two tracks of 6 s, narration 1 s in).</summary>
    public class VRTourTests : EngineTest
    {
        public VRTourTests()
        {
            AssetBundleTests.CreateManagers();
            // Static fields keep their values between tests in the same process, so the position
            // is put back to unit 0, chapter 0, track 0 each time.
            MainMenuManager.CurrentUnit = MainMenuManager.CurrentChapter = MainMenuManager.CurrentTrack = 0;
            // Cleared so that the mode button clicked in each test, not a value left over from an
            // earlier test, decides the view mode.
            VRToggle.OnPhone = false;
            // Only chapter 0 gets track files and a true flag under the key Unit0Chapter_0;
            // chapters 1 and 2 get neither, and the phone test expects their buttons disabled.
            string chapter = Application.persistentDataPath + "/VR/Units/Unit0Chapter_0/";
            Directory.CreateDirectory(chapter);
            // track_0 and track_1 are copies of the same sample video, so the two tracks differ
            // only by path.
            for (int t = 0; t < 2; t++) File.Copy(Application.dataPath + "/A1/Video1.mp4", chapter + "track_" + t + ".mp4");
            PlayerPrefsX.SetBool("Unit0Chapter_0", true);
            Host.Scenes["MenuVR"] = BuildMenu;
            Host.Scenes["VideoPlayer360"] = BuildTour;
            AssetBundleLoader.Instance.loadScene("MenuVR", "Assets/bookmenu");
            // Two seconds of engine time pass before a test clicks anything in MenuVR.
            Host.Advance(2);
        }

        static void BuildMenu()
        {
            var toggle = new GameObject("VRToggle", typeof(VRToggle)).GetComponent<VRToggle>();
            // Starts hidden; the cardboard test expects it shown when the device reports no
            // gyroscope.
            toggle.noGyroPopUp = UI("NoGyro", toggle.transform);
            toggle.noGyroPopUp.SetActive(false);
            UI("Phone", toggle.transform, typeof(Button)).GetComponent<Button>().onClick.AddListener(toggle.ViewOnPhone);
            UI("Cardboard", toggle.transform, typeof(Button)).GetComponent<Button>().onClick.AddListener(toggle.ViewInCardboard);
        }

        /// <summary>
        /// 8000 * 4 samples at 8000 Hz on one channel, so every clip lasts 4 seconds.
        /// </summary>
        static AudioClip Clip(string name) => AudioClip.Create(name, 8000 * 4, 1, 8000, false);

        static void BuildTour()
        {
            var rig = new GameObject("Player", typeof(BasicCameraRotation));
            var gyro = new GameObject("Gyro", typeof(TouchPhaseGyroScope)).GetComponent<TouchPhaseGyroScope>();
            gyro.PlayerT = rig;
            gyro.BasicCameraRotation_ = rig.GetComponent<BasicCameraRotation>();
            var videoParent = new GameObject("VideoParent");
            videoParent.transform.SetParent(rig.transform);

            // The VideoManager shares its object with the UniversalMediaPlayer and the AudioSource
            // used for narration; tests reach it through VideoManager.MyVars.
            var vm = new GameObject("Sphere", typeof(UniversalMediaPlayer), typeof(AudioSource), typeof(VideoManager)).GetComponent<VideoManager>();
            vm.MyVideoPlayer = vm.GetComponent<UniversalMediaPlayer>();
            vm.narrationAudioSource = vm.GetComponent<AudioSource>();
            // Index 0 is the cardboard object and index 1 the phone object. The tests expect the
            // one for the chosen mode to be active, and the reticle to be found only in cardboard
            // mode.
            vm.ModeEvents = new[] { new GameObject("CardboardEvents"), new GameObject("PhoneEvents") };
            vm.reticlePointer = new GameObject("Reticle");
            vm.CanvasFade = new GameObject("CanvasFade", typeof(CanvasGroup));
            // The subtitle toggle shows and hides the panel that holds SubManager's line.
            vm.MySub = UI("Sub", null);
            var subs = new GameObject("Subtitles", typeof(SubManager)).GetComponent<SubManager>();
            subs.MySub = UI("Line", vm.MySub.transform, typeof(Text));
            vm.mySubText = subs.MySub.GetComponent<Text>();
            subs.MySubSource = vm.narrationAudioSource;
            // SubManager and VideoManager share this one array, with one PhraseAsset per track.
            subs.ScriptableData = vm.ScriptableData = new PhraseAsset[2];
            for (int t = 0; t < 2; t++)
            {
                PhraseAsset data = vm.ScriptableData[t] = ScriptableObject.CreateInstance<PhraseAsset>();
                data.MyPart = t;
                // waitTime 1 holds narration for one second into the track, and the 0.5 to 1.5
                // timing shows "Look t" during that part of the narration. The phone test checks
                // this at 1.1 s (silent line), 1.6 s (shown) and 2.6 s (hidden, empty text).
                data.waitTime = 1;
                data.Clip = Clip("voice" + t);
                data.MyAmbientClip = Clip("wind" + t);
                data.MyMusicClip = Clip("music");
                data.Timings.Add(new Timing(0.5f, 1.5f, Color.white, null, "Look " + t));
            }

            var audio = new GameObject("Audio", typeof(AudioSource), typeof(AudioManager)).GetComponent<AudioManager>();
            audio.interfaceAudioSource = audio.GetComponent<AudioSource>();
            audio.selectSound = Clip("select");
            // Each layer name serves as the GameObject name and as the DynamicAudioAmbient
            // category; the tests find the ambient source by the name "Ambient".
            string[] layers = { "Ambient", "Music", "Sfx", "Special" };
            vm.specialSounds = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                GameObject layer = vm.specialSounds[i] = new GameObject(layers[i], typeof(AudioSource), typeof(DynamicAudioAmbient));
                var ambient = layer.GetComponent<DynamicAudioAmbient>();
                ambient.mySoundategory = layers[i];
                ambient.myAudioSource = layer.GetComponent<AudioSource>();
                ambient.MyRefToVideoManager = vm;
            }
            // AudioManager's four sources are the layers' sources in the same order: ambient,
            // music, sfx and special.
            audio.AmbientAudioSource = vm.specialSounds[0].GetComponent<AudioSource>();
            audio.musicAudioSource = vm.specialSounds[1].GetComponent<AudioSource>();
            audio.sfxAudioSource = vm.specialSounds[2].GetComponent<AudioSource>();
            audio.specialAudioSource = vm.specialSounds[3].GetComponent<AudioSource>();

            var panel = new GameObject("PanelController", typeof(MobileVideoPanelController)).GetComponent<MobileVideoPanelController>();
            panel.MyVideoPlayer = vm.MyVideoPlayer;
            panel.videoParent = videoParent;
            panel.canvasTransition = new GameObject("Transition", typeof(CanvasGroup));
            // The panel sits under VideoParent, a child of the rig, so it moves with the player.
            Transform p = (panel.videoPlayerPanel = UI("Panel", videoParent.transform)).transform;
            panel.CurrentTour = UI("Tour", p, typeof(Text)).GetComponent<Text>();
            panel.CurrentUnitText = UI("Unit", p, typeof(Text)).GetComponent<Text>();
            panel.nextTrack = UI("Next", p, typeof(Button));
            panel.nextTrack.GetComponent<Button>().onClick.AddListener(panel.NexTrack);
            panel.prevTrack = UI("Prev", p, typeof(Button));
            panel.prevTrack.GetComponent<Button>().onClick.AddListener(panel.PrevTrack);
            panel.MySubToogle = UI("Subs", p, typeof(Image), typeof(Button)).GetComponent<Button>();
            panel.MySubToogle.onClick.AddListener(panel.ShowHideSubtitles);
            panel.MySubOn = new Sprite { name = "on" };
            panel.MySubOff = new Sprite { name = "off" };
            UI("Close", p, typeof(Button)).GetComponent<Button>().onClick.AddListener(panel.CloseExitVideoPanel);
            UI("Back", p, typeof(Button)).GetComponent<Button>().onClick.AddListener(panel.OnBackToMenu);
            // The same three buttons serve both VideoManager and the panel controller.
            vm.MyChapterButtons = panel.chapterBtns = new GameObject[3];
            panel.MyChapterImgs = new Image[3];
            panel.MyChapterText = new Text[3];
            for (int i = 0; i < 3; i++)
            {
                // The loop index is copied so that each lambda passes its own chapter number
                // instead of the final value of i.
                int chapter = i;
                GameObject button = panel.chapterBtns[i] = UI("Chapter" + i, p, typeof(Button));
                button.GetComponent<Button>().onClick.AddListener(() => vm.ChangeChapter(chapter));
                // Label is the button's first Text child, so GetComponentInChildren on Chapter1
                // returns it, and the phone test reads "Tour 2" there.
                UI("Label", button.transform, typeof(Text));
                panel.MyChapterImgs[i] = UI("Image", button.transform, typeof(Image)).GetComponent<Image>();
                panel.MyChapterText[i] = UI("Title", button.transform, typeof(Text)).GetComponent<Text>();
            }
            // The titles appear on the panel: chapter titles on the Tour text, such as "Harbour"
            // for chapter 0, and tour titles on the chapter buttons.
            MenuScriptObj unit = ScriptableObject.CreateInstance<MenuScriptObj>();
            unit.totalTracksAnaChapter = new[] { 1, 3, 3 };
            unit.TitleChapter = new[] { "Harbour", "Market", "Castle" };
            unit.TitleTours = new[] { "Tour 1", "Tour 2", "Tour 3" };
            unit.SpriteImgsInVideo = new Sprite[3];
            panel.MyMenuInfosLocal = new[] { unit };
        }

        static VideoManager Tour => VideoManager.MyVars;
        /// <summary>
        /// The panel counts as open only while the video is not playing and GameObject.Find can see
        /// an active Panel.
        /// </summary>
        static bool Open => Tour.MyVideoPlayer.IsPlaying == false && GameObject.Find("Panel") != null;

        static void Tap()
        {
            // A tap is a touch that begins in one frame and ends in the next; the tests use it to
            // open the panel during playback.
            Input.AddTouch(new Touch { phase = TouchPhase.Began });
            Host.Frame();
            Input.AddTouch(new Touch { phase = TouchPhase.Ended });
            Host.Frame();
        }

        static bool Interactable(string name) => GameObject.Find(name).GetComponent<Button>().interactable;

        [Fact]
        public void PhoneTourPlaysTracksWithNarrationAndThePanelStepsTracksOfDownloadedChapters()
        {
            // In phone mode the ambient layer plays wind0 at once, while narration waits out its
            // one-second waitTime.
            Host.Click(GameObject.Find("Phone"));
            Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "VideoPlayer360" && Tour.MyVideoPlayer.IsPlaying));
            Assert.EndsWith("/VR/Units/Unit0Chapter_0/track_0.mp4", Tour.MyVideoPlayer.Path);
            AudioSource wind = GameObject.Find("Ambient").GetComponent<AudioSource>();
            Assert.True(wind.isPlaying && wind.clip.name == "wind0");
            Assert.False(Tour.narrationAudioSource.isPlaying);
            Assert.True(GameObject.Find("PhoneEvents").activeSelf && GameObject.Find("Reticle") == null);
            Host.Advance(1.1f);
            Assert.True(Tour.narrationAudioSource.isPlaying && Tour.narrationAudioSource.clip.name == "voice0");
            Text line = Tour.mySubText;
            Assert.False(line.gameObject.activeSelf);
            Host.Advance(0.5f);
            Assert.True(line.gameObject.activeSelf && line.text == "Look 0");
            Host.Advance(1);
            Assert.True(!line.gameObject.activeSelf && line.text == "");
            // The panel opened and closed: the narration goes on from where it paused.
            Tap();
            // The tap opened the panel and paused narration; after Close, 0.2 s of play must add
            // 0.2 s to the narration time, to 3 decimals.
            float paused = Tour.narrationAudioSource.time;
            Host.Click(GameObject.Find("Close"));
            Host.Advance(0.2f);
            Assert.Equal(paused + 0.2f, Tour.narrationAudioSource.time, 3);

            // Near the end the screen fades to black and the next track starts.
            Assert.True(Host.RunUntil(() => MainMenuManager.CurrentTrack == 1, 10));
            // RunUntil allows up to 10 s for track 0 to end; on track 1 the ambient clip switches
            // to wind1 and the narration to voice1.
            Assert.EndsWith("track_1.mp4", Tour.MyVideoPlayer.Path);
            Assert.True(Tour.MyVideoPlayer.IsPlaying && wind.clip.name == "wind1");
            Host.Advance(1.1f);
            Assert.Equal("voice1", Tour.narrationAudioSource.clip.name);
            Host.Advance(0.5f);
            Assert.True(line.gameObject.activeInHierarchy && line.text == "Look 1");

            // Opening the panel pauses narration and ambient audio, and hiding the subtitles
            // deactivates the parent of the line, so its activeInHierarchy becomes false.
            Tap();
            Host.Click(GameObject.Find("Subs"));
            Assert.False(line.gameObject.activeInHierarchy);
            Assert.True(Open && !Tour.narrationAudioSource.isPlaying && !wind.isPlaying);
            Assert.Equal("Harbour", GameObject.Find("Tour").GetComponent<Text>().text);
            // The unit is shown one-based: CurrentUnit 0 reads "Unit 1".
            Assert.Equal("Unit 1", GameObject.Find("Unit").GetComponent<Text>().text);
            Assert.Equal("Tour 2", GameObject.Find("Chapter1").GetComponentInChildren<Text>().text);
            // Only the downloaded chapter 0 is interactable; on track 1, Prev is enabled and Next
            // is not.
            Assert.True(Interactable("Chapter0") && !Interactable("Chapter1") && !Interactable("Chapter2"));
            Assert.True(Interactable("Prev") && !Interactable("Next"));

            // A chapter that is not downloaded stays closed.
            Host.Click(GameObject.Find("Chapter1"));
            // Even three seconds after clicking Chapter1, the panel is still open and the chapter
            // is still 0.
            Host.Advance(3);
            Assert.True(Open && MainMenuManager.CurrentChapter == 0);

            // Prev closes the panel at once and replays track 0 within 5 s; on track 0 the buttons
            // swap, with Prev off and Next on.
            Host.Click(GameObject.Find("Prev"));
            Assert.Null(GameObject.Find("Panel"));
            Assert.True(Host.RunUntil(() => Tour.MyVideoPlayer.IsPlaying, 5));
            Assert.Equal(0, MainMenuManager.CurrentTrack);
            Assert.EndsWith("track_0.mp4", Tour.MyVideoPlayer.Path);
            Host.Advance(0.5f);
            Tap();
            Assert.True(Open && !Interactable("Prev") && Interactable("Next"));
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void CardboardNeedsAGyroscopeThenRunsInXRWhereAClickOpensThePanelAndBackLeavesXR()
        {
            // supportsGyroscope is not set yet, so cardboard mode shows NoGyro and the scene stays
            // MenuVR.
            Host.Click(GameObject.Find("Cardboard"));
            Host.Advance(3);
            Assert.True(GameObject.Find("NoGyro").activeSelf);
            Assert.Equal("MenuVR", SceneManager.GetActiveScene().name);

            SystemInfo.supportsGyroscope = true;
            Host.Click(GameObject.Find("Cardboard"));
            Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "VideoPlayer360" && Tour.MyVideoPlayer.IsPlaying));
            // Once the tour plays, XR is expected on with the Cardboard device, the cardboard
            // events active and the reticle visible.
            Host.Frame(2);
            Assert.True(XRSettings.enabled && XRSettings.loadedDeviceName == "Cardboard");
            Assert.True(GameObject.Find("CardboardEvents").activeSelf && GameObject.Find("Reticle").activeSelf);
            // Head tracking turns the view in XR: the gyroscope script leaves the rig alone.
            Input.gyro.rotationRate = new Vector3(0, 0.5f, 0);
            // A y rate of 0.5 for one second leaves the rig's yaw at 0 in XR.
            Host.Advance(1);
            Assert.Equal(0, GameObject.Find("Player").transform.eulerAngles.y, 3);

            // Holding mouse button 0 is the cardboard click that opens the panel.
            Input.SetMouseButton(0, true);
            Host.Frame();
            Assert.True(Open);
            Host.Click(GameObject.Find("Back"));
            // Back returns to MenuVR within 5 s with XR off. Single throws unless exactly one
            // bundle is loaded, so a second loaded bundle would fail the test.
            Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "MenuVR", 5));
            Assert.Equal("bookmenu", AssetBundleLoader.Instance.loadedBundles.Single()?.name);
            Assert.False(XRSettings.enabled);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void OnThePhoneTheGyroscopeTurnsTheCameraPastItsDeadZone()
        {
            SystemInfo.supportsGyroscope = true;
            Host.Click(GameObject.Find("Phone"));
            Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "VideoPlayer360" && Tour.MyVideoPlayer.IsPlaying));
            Transform rig = GameObject.Find("Player").transform;
            // Rates of 0.08 on x and -0.05 on y stay inside the dead zone, so after a second the
            // rig has not turned at all.
            Input.gyro.rotationRate = new Vector3(0.08f, -0.05f, 0);
            Host.Advance(1);
            Assert.Equal(0, Quaternion.Angle(Quaternion.identity, rig.rotation), 3);
            // A y rate of 0.3 for one second leaves the rig at a yaw of 345 degrees, which is 15
            // degrees turned, with its pitch unchanged.
            Input.gyro.rotationRate = new Vector3(0, 0.3f, 0);
            Host.Advance(1);
            Assert.Equal(345, rig.eulerAngles.y, 0);
            Assert.Equal(0, rig.eulerAngles.x, 3);
            // The reset button turns the view straight ahead again.
            MobileVideoPanelController.MyVars.ResetCameraAndPanelPos();
            Assert.Equal(0, Quaternion.Angle(Quaternion.identity, rig.rotation), 3);
        }

        [Fact]
        public void AChapterPickedDuringTheEndFadeStartsAtItsFirstTrack()
        {
            Host.Click(GameObject.Find("Phone"));
            // Waiting up to 10 s for startfadeOut puts the chapter pick inside the end-of-track
            // fade.
            Assert.True(Host.RunUntil(() => Tour != null && Tour.startfadeOut, 10));
            Tap();
            // Picking chapter 0 during that fade must start it at track 0 instead of moving on to
            // track 1.
            Host.Click(GameObject.Find("Chapter0"));
            Host.Advance(3);
            Assert.Equal(0, MainMenuManager.CurrentTrack);
            Assert.EndsWith("track_0.mp4", Tour.MyVideoPlayer.Path);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void PanelOpenedBeforeNarrationHoldsItUntilClosedAndTogglesSubtitles()
        {
            Host.Click(GameObject.Find("Phone"));
            Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "VideoPlayer360" && Tour.MyVideoPlayer.IsPlaying));
            // The panel opens 0.4 s into the track, before the 1 s waitTime, and two more seconds
            // show the narration still held.
            Host.Advance(0.4f);
            Tap();
            Host.Advance(2);
            Assert.True(Open && !Tour.narrationAudioSource.isPlaying);

            // The first click hides MySub and shows the "off" sprite; the second click turns MySub
            // back on.
            Host.Click(GameObject.Find("Subs"));
            Assert.False(Tour.MySub.activeSelf);
            Assert.Equal("off", GameObject.Find("Subs").GetComponent<Image>().sprite.name);
            Host.Click(GameObject.Find("Subs"));
            Assert.True(Tour.MySub.activeSelf);

            // Closed at 0.4 s of video: the narration waits waitTime less the whole seconds played.
            Host.Click(GameObject.Find("Close"));
            Assert.True(Tour.MyVideoPlayer.IsPlaying && GameObject.Find("Panel") == null);
            // 0.4 s holds no whole second, so the full 1 s wait remains: silent at 0.9 s after
            // Close, playing by 1.1 s.
            Host.Advance(0.9f);
            Assert.False(Tour.narrationAudioSource.isPlaying);
            Host.Advance(0.2f);
            Assert.True(Tour.narrationAudioSource.isPlaying);
            // The subtitles start with it.
            Host.Advance(0.6f);
            // At 1.7 s after Close the narration is about 0.6 to 0.7 s in, inside the 0.5 to 1.5
            // timing, so the line reads "Look 0".
            Assert.Equal("Look 0", Tour.mySubText.text);
            Assert.Empty(Host.Errors);
        }
    }
}
