/*
 * Runs the VR tour menu's downloads end to end against a local content server. The constructor
 * writes six zip archives, two units with three chapters each, into a temporary folder. It then
 * starts the server on that folder and builds the menu scene, adding each button's click listeners
 * by hand. Tests press Enter to count units, then drive the chapter, unit and download-all
 * buttons. They check the popup, the tracks extracted under the persistent data path, the
 * PlayerPrefs flags and which buttons are interactable. Dispose stops the server and removes the
 * folder.
 */
using System.IO;
using System.IO.Compression;
using DownloadableContent;
using lib;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Logging;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The VR tour menu's downloads against the content server on 127.0.0.1, serving units 0 and 1 with
    /// three chapters each.
    /// </summary>
    public class DownloadTests : EngineTest
    {
        /// <summary>
        /// Each test instance gets a fresh folder, so one test's archives never meet another's.
        /// </summary>
        readonly string root = Path.Combine(Path.GetTempPath(), "content-" + System.Guid.NewGuid().ToString("N"));
        WebApplication server;
        MainMenuManager menu;
        DownloadManager_ downloads;

        public DownloadTests()
        {
            // Archives sit under OculusVR/Units, the same folder set as downPathFolder in Build.
            // The index page gives the connection check URL something to fetch.
            string units = Directory.CreateDirectory(Path.Combine(root, "OculusVR/Units")).FullName;
            File.WriteAllText(Path.Combine(root, "index.html"), "<html>content</html>");
            for (int u = 0; u < 2; u++)
            {
                for (int c = 0; c < 3; c++)
                {
                    using ZipArchive zip = ZipFile.Open(Path.Combine(units, Zip(u, c)), ZipArchiveMode.Create);
                    using StreamWriter track = new StreamWriter(zip.CreateEntry("Unit" + u + "Chapter_" + c + "/track_0.mp4", CompressionLevel.NoCompression).Open());
                    // Each track starts with its unit and chapter, so the tests can tell extracted
                    // tracks apart by their opening text. The 9000 dots, stored uncompressed, make
                    // every archive larger than 9000 bytes.
                    track.Write("tour " + u + " " + c + new string('.', 9000));
                }
            }
            // The base URL is read back from the running server instead of being built from the 0
            // passed in.
            server = ContentServer.Server.Start(root, 0);
            Build(ContentServer.Server.BaseUrl(server));
        }

        public override void Dispose()
        {
            // Base cleanup runs first. Then the server is stopped and the folder is deleted with
            // everything under it.
            base.Dispose();
            server.DisposeAsync().AsTask().Wait();
            Directory.Delete(root, true);
        }

        /// <summary>
        /// The same name is used for the archive on the server and for any copy a test writes into
        /// persistent data.
        /// </summary>
        static string Zip(int u, int c) => "Unit" + u + "Chapter_" + c + ".zip";

        static string Persistent(string path) => Path.Combine(Application.persistentDataPath, path);

        /// <summary>
        /// Builds a button with a Text child. When extra is given, it must be a DownloadFileManager
        /// type or the cast throws. That component then gets `files` empty DLC entries and
        /// downloads into persistent data.
        /// </summary>
        static GameObject Button(string name, Transform parent, System.Type extra = null, int files = 0)
        {
            GameObject go = UI(name, parent, typeof(Image), typeof(Button));
            UI("Text", go.transform, typeof(Text));
            if (extra != null)
            {
                var manager = (DownloadFileManager)go.AddComponent(extra);
                manager.pathToDownload = Application.persistentDataPath;
                for (int i = 0; i < files; i++) manager.files.Add(new DLC());
            }
            return go;
        }

        /// <summary>
        /// Popups start inactive, so activeSelf turns true only when the menu or download code
        /// opens one.
        /// </summary>
        static GameObject Popup(string name, Transform parent)
        {
            GameObject go = UI(name, parent);
            go.SetActive(false);
            return go;
        }

        /// <summary>The menu scene: the managers, the loading screen, the menu and its download buttons.</summary>
        void Build(string server)
        {
            // checkURL is static and points at the served index page. The last test shows that,
            // with the server stopped, a first Enter ends at the no-internet popup.
            ConnectionHandler.checkURL = server + "index.html";
            Host.Build(() =>
            {
                new GameObject("Managers", typeof(EventManager), typeof(MainSettings), typeof(SaveLoadManager), typeof(DBConnectionManager))
                    .GetComponent<DBConnectionManager>().remoteURL = server + "platform_OS/";
                Transform canvas = UI("Canvas", null, typeof(Canvas)).transform;
                menu = UI("MainMenu", canvas, typeof(MainMenuManager)).GetComponent<MainMenuManager>();
                downloads = UI("DownloadManager", canvas, typeof(DownloadManager_)).GetComponent<DownloadManager_>();
                downloads.downPathFolder = "OculusVR/Units";

                Slider loading = UI("Loading", canvas, typeof(Slider)).GetComponent<Slider>();
                loading.maxValue = 5;
                menu.myLoadingWebRequest = loading.gameObject;
                Button("Enter", loading.transform).GetComponent<Button>().onClick.AddListener(menu.CheckAvailableUnits);
                menu.popUpNoInternet = Popup("NoInternetStart", canvas);
                menu.menuCanvas = Popup("Menu", canvas);
                // Kept out of the menu panel: the menu's Start reads the tour buttons' texts while that panel is hidden.
                Transform m = canvas;
                menu.InfoDescription = UI("Description", m, typeof(Text)).GetComponent<Text>();
                menu.InfoUnit = UI("InfoUnit", m, typeof(Text)).GetComponent<Text>();
                menu.InfoChapter = UI("InfoChapter", m, typeof(Text)).GetComponent<Text>();
                menu.MyChapterImage = UI("ChapterImage", m, typeof(Image)).GetComponent<Image>();
                // Three sets of unit buttons and infos exist while the server holds two units. The
                // count found on Enter decides which unit buttons appear, and the first test sees
                // unit 3's stay hidden.
                menu.MyMenuInfos = new MenuScriptObj[3];
                menu.MyUnitsBtns = new GameObject[3];
                menu.MyTourBtnsText = new Button[3];
                for (int i = 0; i < 3; i++)
                {
                    // index copies i because every lambda in a for loop captures the same loop
                    // variable. Without the copy, each button would pass 3 when clicked.
                    int index = i;
                    MenuScriptObj info = ScriptableObject.CreateInstance<MenuScriptObj>();
                    info.TitleChapter = new[] { "Tour 1", "Tour 2", "Tour 3" };
                    // Descriptions carry the unit index, so "Museum 1" in the tests is the second
                    // tour of unit 2.
                    info.TitleTours = new[] { "Harbour " + i, "Museum " + i, "Castle " + i };
                    info.SpriteImgs = new Sprite[3];
                    menu.MyMenuInfos[i] = info;
                    menu.MyUnitsBtns[i] = Button("Unit " + (i + 1), m);
                    menu.MyUnitsBtns[i].SetActive(false);
                    // UnityEvent calls runtime listeners in the order they were added, so
                    // UpdateUnit picks the unit before CheckDownAndDeleteBtnUnit runs.
                    menu.MyUnitsBtns[i].GetComponent<Button>().onClick.AddListener(() => menu.UpdateUnit(index));
                    menu.MyUnitsBtns[i].GetComponent<Button>().onClick.AddListener(downloads.CheckDownAndDeleteBtnUnit);
                    menu.MyTourBtnsText[i] = Button("Tour " + (i + 1), m).GetComponent<Button>();
                    menu.MyTourBtnsText[i].onClick.AddListener(() => menu.UpdateChapter(index));
                }

                // A chapter button gets one DLC entry and a unit button three, one per chapter.
                // The delete buttons mirror this.
                downloads.downChapter_btn = Button("DownloadChapter", m, typeof(ChapterDownLoader), 1);
                downloads.downUnit_btn = Button("DownloadUnit", m, typeof(ChapterDownLoader), 3);
                downloads.downUnitAll_btn = Button("DownloadAll", m);
                downloads.deleteChapter_btn = Button("DeleteChapter", m, typeof(DeleteGroup), 1);
                downloads.deleteUnit_btn = Button("DeleteUnit", m, typeof(DeleteGroup), 3);
                downloads.deleteUnitAll_btn = Button("DeleteAll", m);
                downloads.TravelBtn = Button("Travel", m);
                downloads.TravelBtn.GetComponent<Button>().onClick.AddListener(() => menu.UpdateSceneTravel("VRTour"));
                menu.myLoadingSlider = UI("SceneLoading", canvas, typeof(Slider));
                menu.myLoadingText = UI("SceneLoadingText", canvas, typeof(Text));
                downloads.noInternetPopUp = Popup("NoInternet", canvas);
                downloads.deletePopUp = Popup("DeletePopup", canvas);
                downloads.downloadPopUp = Popup("DownloadPopup", canvas);
                var popup = downloads.downloadPopUp.AddComponent<DownloadPopPupManager>();
                popup.unitText = UI("PopupUnit", downloads.downloadPopUp.transform, typeof(Text)).GetComponent<Text>();
                popup.chapterText = UI("PopupTour", downloads.downloadPopUp.transform, typeof(Text)).GetComponent<Text>();
                popup.descriptionText = UI("PopupDescription", downloads.downloadPopUp.transform, typeof(Text)).GetComponent<Text>();
                popup.myProgress = UI("PopupProgress", downloads.downloadPopUp.transform, typeof(Slider)).GetComponent<Slider>();
                popup.percecntText = UI("PopupPercent", downloads.downloadPopUp.transform, typeof(Text)).GetComponent<Text>();

                ChapterDownLoader chapter = downloads.downChapter_btn.GetComponent<ChapterDownLoader>();
                // Listener order matters here as well: DownSingleChapterActions runs before the
                // loader's startDownload, and deleteFiles runs before YesDeleteChapter.
                Click(downloads.downChapter_btn).AddListener(downloads.DownSingleChapterActions);
                Click(downloads.downChapter_btn).AddListener(chapter.startDownload);
                Click(downloads.downUnit_btn).AddListener(downloads.UnitDownAction);
                Click(downloads.downUnit_btn).AddListener(downloads.downUnit_btn.GetComponent<ChapterDownLoader>().startDownload);
                Click(downloads.downUnitAll_btn).AddListener(downloads.DownAllActions);
                Click(downloads.deleteChapter_btn).AddListener(downloads.deleteChapter_btn.GetComponent<DeleteGroup>().deleteFiles);
                Click(downloads.deleteChapter_btn).AddListener(downloads.YesDeleteChapter);
            });
            // VRTour is registered as a factory that makes one Tour object. The first test checks
            // that it becomes the active scene after Travel.
            Host.Scenes["VRTour"] = () => new GameObject("Tour");
            Host.Frame(2);
        }

        static Button.ButtonClickedEvent Click(GameObject button) => button.GetComponent<Button>().onClick;

        /// <summary>
        /// Clicks and then advances the host by 1, so whatever the click starts has time to run
        /// before the caller asserts. Tests that must watch a download's progress call Host.Click
        /// alone and then poll with RunUntil.
        /// </summary>
        static void Press(GameObject button)
        {
            Host.Click(button);
            Host.Advance(1);
        }

        static bool Interactable(GameObject button) => button.GetComponent<Button>().interactable;

        /// <summary>
        /// Presses Enter and waits up to 5 for the menu canvas, failing the test if it never shows.
        /// </summary>
        void Enter()
        {
            Press(GameObject.Find("Enter"));
            Assert.True(Host.RunUntil(() => menu.menuCanvas.activeSelf, 5));
        }

        [Fact]
        public void TheMenuCountsTheUnitsDownloadsAChapterToTravelAndDeletesIt()
        {
            Enter();
            // The two units on the server give a count of 2, which is also saved as totalUnits.
            // The last test relies on that key to open the menu offline.
            Assert.Equal(2, downloads.TotalUnits);
            Assert.Equal(2, PlayerPrefs.GetInt("totalUnits"));
            Assert.True(menu.MyUnitsBtns[1].activeSelf);
            Assert.False(menu.MyUnitsBtns[2].activeSelf);
            Assert.False(Interactable(downloads.TravelBtn));

            // Unit 2, tour 2; half of its archive is already here from a broken download.
            Press(menu.MyUnitsBtns[1]);
            Press(menu.MyTourBtnsText[1].gameObject);
            Assert.Equal("Unit 2", menu.InfoUnit.text);
            byte[] zip = File.ReadAllBytes(Path.Combine(root, "OculusVR/Units", Zip(1, 1)));
            // The range slice keeps the first half of the archive's bytes.
            File.WriteAllBytes(Persistent(Zip(1, 1)), zip[..(zip.Length / 2)]);

            // The popup shows the rest of the archive coming, then closes.
            DownloadPopPupManager popup = downloads.downloadPopUp.GetComponent<DownloadPopPupManager>();
            // seen holds the highest progress value met so far and percent holds the text shown
            // with it. The popup closes before polling ends, so these keep the last readings.
            float seen = 0;
            string percent = "";
            Host.Click(downloads.downChapter_btn);
            Assert.True(Host.RunUntil(() =>
            {
                if (popup.myProgress.value > seen) (seen, percent) = (popup.myProgress.value, popup.percecntText.text);
                return Interactable(downloads.TravelBtn);
            }, 10));
            // The highest progress seen must lie strictly between 0.5 and 1. Its text must be that
            // value times 100, rounded, with %: for example, 0.734 shows 73%.
            Assert.True(seen > 0.5f && seen < 1 && percent == System.Math.Round(seen * 100) + "%");
            Assert.False(downloads.downloadPopUp.activeSelf);
            Assert.Equal("Unit 2|Tour 2|Museum 1", string.Join("|", popup.unitText.text, popup.chapterText.text, popup.descriptionText.text));
            // Tracks are extracted under VR/Units in persistent data, not the server's
            // OculusVR/Units, and the archive itself is gone afterwards.
            Assert.StartsWith("tour 1 1..", File.ReadAllText(Persistent("VR/Units/Unit1Chapter_1/track_0.mp4")));
            Assert.False(File.Exists(Persistent(Zip(1, 1))));
            Assert.True(PlayerPrefsX.GetBool("Unit1Chapter_1"));
            // A single chapter sets its own flag but not the unit's flag.
            Assert.False(PlayerPrefsX.GetBool("Unit1"));
            Assert.False(Interactable(downloads.downChapter_btn));
            Assert.True(Interactable(downloads.deleteChapter_btn));
            Assert.Empty(Host.Errors);

            // A second tour of the unit downloads beside the first; deleting it leaves the first.
            Press(menu.MyTourBtnsText[0].gameObject);
            Assert.False(Interactable(downloads.TravelBtn));
            Press(downloads.downChapter_btn);
            Assert.True(Host.RunUntil(() => Interactable(downloads.TravelBtn), 10));
            Assert.True(File.Exists(Persistent("VR/Units/Unit1Chapter_0/track_0.mp4")));
            // Deleting tour 1 removes only its folder and flag. Travel turns off and download
            // turns back on, while tour 2 stays downloaded and selecting it again enables Travel.
            Press(downloads.deleteChapter_btn);
            Assert.False(Directory.Exists(Persistent("VR/Units/Unit1Chapter_0")));
            Assert.False(PlayerPrefsX.GetBool("Unit1Chapter_0"));
            Assert.True(PlayerPrefsX.GetBool("Unit1Chapter_1"));
            Assert.False(Interactable(downloads.TravelBtn));
            Assert.True(Interactable(downloads.downChapter_btn));

            Press(menu.MyTourBtnsText[1].gameObject);
            Assert.True(Interactable(downloads.TravelBtn));
            Press(downloads.TravelBtn);
            Assert.Equal("VRTour", SceneManager.GetActiveScene().name);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void AUnitDownloadFetchesItsThreeChaptersAndFlagsTheUnit()
        {
            Enter();
            Press(menu.MyUnitsBtns[1]);
            // Host.Click without advancing lets the poll see the popup from its first label.
            Host.Click(downloads.downUnit_btn);
            // The popup names each tour of the unit as its file comes.
            DownloadPopPupManager popup = downloads.downloadPopUp.GetComponent<DownloadPopPupManager>();
            var shown = new System.Collections.Generic.List<string>();
            Assert.True(Host.RunUntil(() =>
            {
                string label = popup.unitText.text + "|" + popup.chapterText.text + "|" + popup.descriptionText.text;
                // A label is recorded only while the popup is active, and only once. The filter
                // below keeps just the labels that begin with a unit name, in the order they
                // appeared.
                if (downloads.downloadPopUp.activeSelf && !shown.Contains(label)) shown.Add(label);
                return PlayerPrefsX.GetBool("Unit1");
            }, 20));
            Assert.Equal(new[] { "Unit 2|Tour 1|Harbour 1", "Unit 2|Tour 2|Museum 1", "Unit 2|Tour 3|Castle 1" }, shown.FindAll(l => l.StartsWith("Unit")));
            for (int c = 0; c < 3; c++)
            {
                Assert.True(PlayerPrefsX.GetBool("Unit1Chapter_" + c));
                Assert.StartsWith("tour 1 " + c, File.ReadAllText(Persistent("VR/Units/Unit1Chapter_" + c + "/track_0.mp4")));
            }
            Assert.False(PlayerPrefsX.GetBool("Unit0Chapter_0"));
            // Travel is checked after one further advance of 1.
            Host.Advance(1);
            Assert.True(Interactable(downloads.TravelBtn));
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void DownloadAllChainsThroughEveryChapterOfEveryUnit()
        {
            Enter();
            // An earlier download-all broke off in unit 1's first archive.
            File.WriteAllBytes(Persistent(Zip(1, 0)), new byte[100]);
            Press(downloads.downUnitAll_btn);
            // Polling ends when unitsForDownload is empty, or gives up after 20.
            Assert.True(Host.RunUntil(() => downloads.unitsForDownload.Count == 0, 20));
            for (int u = 0; u < 2; u++)
            {
                Assert.True(PlayerPrefsX.GetBool("Unit" + u));
                for (int c = 0; c < 3; c++)
                {
                    Assert.True(PlayerPrefsX.GetBool("Unit" + u + "Chapter_" + c));
                    Assert.False(File.Exists(Persistent(Zip(u, c))));
                }
            }
            Assert.StartsWith("tour 1 0", File.ReadAllText(Persistent("VR/Units/Unit1Chapter_0/track_0.mp4")));
            Assert.False(downloads.downloadPopUp.activeSelf);
            Assert.True(Interactable(downloads.TravelBtn));
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void AFileAskedForInVainShowsTheNoInternetPopupAndTheNextClickDownloads()
        {
            Enter();
            // A server that answers without the file's length, then nothing listening there at all.
            var builder = WebApplication.CreateBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls("http://127.0.0.1:0");
            WebApplication bare = builder.Build();
            // Every request gets only an ETag header and an empty body.
            bare.Run(context => { context.Response.Headers.ETag = "\"tour\""; return System.Threading.Tasks.Task.CompletedTask; });
            bare.StartAsync().Wait();
            string good = DBConnectionManager.Instance.remoteURL, bad = ContentServer.Server.BaseUrl(bare) + "platform_OS/";
            // The first attempt reaches the bare server. After StopAsync, nothing is listening for
            // the second attempt. The two attempts use tours 2 and 3.
            for (int attempt = 0; attempt < 2; attempt++)
            {
                Press(menu.MyTourBtnsText[attempt + 1].gameObject);
                DBConnectionManager.Instance.remoteURL = bad;
                // Press advances 1, and by then the no-internet popup must already be open.
                Press(downloads.downChapter_btn);
                Assert.True(downloads.noInternetPopUp.activeSelf);
                Assert.Empty(Host.Errors);
                downloads.noInternetPopUp.SetActive(false);
                bare.StopAsync().Wait();
            }
            // Back on the real server, unit 1's first tour downloads, so the two failed attempts
            // leave nothing that blocks the next click.
            DBConnectionManager.Instance.remoteURL = good;
            Press(menu.MyTourBtnsText[0].gameObject);
            Host.Click(downloads.downChapter_btn);
            Assert.True(Host.RunUntil(() => Interactable(downloads.TravelBtn), 10));
            Assert.StartsWith("tour 0 0", File.ReadAllText(Persistent("VR/Units/Unit0Chapter_0/track_0.mp4")));
            Assert.Empty(Host.Errors);
            bare.DisposeAsync().AsTask().Wait();
        }

        [Fact]
        public void WithTheServerDownTheNoInternetPopupsShow()
        {
            // The server is stopped before Enter, so the first start finds no server to reach.
            server.StopAsync().Wait();

            // The first start has no count to fall back on.
            Press(GameObject.Find("Enter"));
            Assert.True(menu.popUpNoInternet.activeSelf);
            Assert.False(menu.menuCanvas.activeSelf);

            // A count from an earlier start opens the menu; a download then finds no connection.
            PlayerPrefs.SetInt("totalUnits", 2);
            Enter();
            Assert.True(menu.MyUnitsBtns[1].activeSelf);
            // The chapter download opens no download popup, leaves no archive and sets no flag.
            // The unit button then gets the same no-internet popup.
            Press(downloads.downChapter_btn);
            Assert.True(downloads.noInternetPopUp.activeSelf);
            Assert.False(downloads.downloadPopUp.activeSelf);
            Assert.False(File.Exists(Persistent(Zip(0, 0))));
            Assert.False(PlayerPrefsX.GetBool("Unit0Chapter_0"));
            downloads.noInternetPopUp.SetActive(false);
            Press(downloads.downUnit_btn);
            Assert.True(downloads.noInternetPopUp.activeSelf);
            Assert.Empty(Host.Errors);
        }
    }
}
