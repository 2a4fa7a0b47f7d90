/*
 * Tests that play the adventure end to end. The constructor creates the persistent managers and
 * registers scene builders under the names the game loads. Each test then loads the map through
 * the bundle loader and clicks through level choice, character choice and exercises by object
 * path. It asserts on loaded scenes, UI texts and the static SaveMyData, MenuManager,
 * PlayerManagerInGame and ExManager state. Menu and Level wire each manager field by hand, and the
 * clicks and finds reach those objects by their names and parents, so renaming or reparenting an
 * object there breaks a path used further down.
 */
using System.Linq;
using Platformer;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Adventure;

namespace Game.Tests
{
    public class AdventureTests : EngineTest
    {
        /// <summary>
        /// The loader returned by CreateManagers; tests set its LessonBundlePath and start each
        /// scene load through it.
        /// </summary>
        readonly lib.AssetBundleLoader loader;

        public AdventureTests()
        {
            loader = CreateManagers();
            // Builders are keyed by scene name; Level serves both "1" and "6", and the first test
            // asserts "Main 1" is loaded after choosing the map's second level.
            Host.Scenes["Menu"] = Menu;
            Host.Scenes["1"] = Host.Scenes["6"] = Level;
            // The end scene needs only a named object, since the last test checks only that "End"
            // is loaded next to Main.
            Host.Scenes["End"] = () => new GameObject("TheEnd");
            // This static field lives beyond one test instance, so it is set back to 0 to keep a
            // value from an earlier test from carrying over.
            Platformer.ResetOnDeath.CurPosDead = 0;
            // The quality setting is static as well and gets the same fixed value for every test.
            SettingsManager.QualityInt = 2;
        }

        /// <summary>The map: seven level points and buttons, the zeppelin, the tooltip and its Go button.</summary>
        static void Menu()
        {
            // The tooltip paths the tests click, such as MenuManager/ToolTip/Go, depend on the
            // tooltip being built as a child of this object.
            var m = Add<MenuManager>("MenuManager");
            Transform t = m.transform;
            // One AudioSource serves as both the map sound and the button sound.
            m.MyMapSound = m.MyBtnSoundAudio = Add<AudioSource>("Sound", t);
            m.MyZeppelin = Go("Zeppelin", t);
            // The zeppelin starts at x 100, which is Point1 (points sit at 100 * i), and the first
            // test expects it at the origin, Point0, once it has flown to Nav0.
            m.MyZeppelin.transform.position = new Vector3(100, 0, 0);
            m.MyMap3D = Go("Map3D", t);
            m.CanvasFadeIn = Go("FadeIn", t);
            m.CanvasLoading = Off("Loading", t);
            // Main and the tooltip's Go both call GotoLevel; the last test clicks Main to enter
            // the saved level without opening the tooltip.
            m.MainButton = Button("Main", t, m.GotoLevel).gameObject;
            m.ToolTipContainer = Off("ToolTip", t);
            m.MenuToolTipS = m.gameObject.AddComponent<MenuToolTip>();
            Button("Go", m.ToolTipContainer.transform, m.GotoLevel);
            // The first test clicks Close between opening the tooltip of Nav0 and that of Nav1.
            Button("Close", m.ToolTipContainer.transform, m.ActivateBtns);
            m.ForLevel = Text("Level", m.ToolTipContainer.transform);
            m.ForInfo = Text("Continent", m.ToolTipContainer.transform);
            m.ForTheme = Add<Image>("Theme", m.ToolTipContainer.transform);
            m.ForStatus = Add<Image>("Status", m.ToolTipContainer.transform);
            // Seven theme sprites, one per level point, and two status sprites; their names only
            // tell them apart.
            m.MyImgSlotForTheme = Enumerable.Range(0, 7).Select(i => new Sprite { name = "theme" + i }).ToArray();
            m.MyImgSlotForStatus = new[] { new Sprite { name = "open" }, new Sprite { name = "done" } };
            m.MyZeppelinScript = Add<DoTweenCustom>("Path", t);
            m.MyZeppelinScript.MyLevelPoints = new GameObject[7];
            m.MyNavButtons = new GameObject[7];
            // Point i sits at x 100 * i, so Point0 is at the origin and Point6 at x 600.
            for (int i = 0; i < 7; i++)
            {
                // The copy gives each lambda its own index; a C# for loop shares one variable, so
                // capturing i would make every button call Travel(7).
                int k = i;
                m.MyZeppelinScript.MyLevelPoints[i] = Go("Point" + i, null);
                m.MyZeppelinScript.MyLevelPoints[i].transform.position = new Vector3(100 * i, 0, 0);
                Button nav = Button("Nav" + i, t, () => m.Travel(k));
                // Every nav button starts disabled; the tests expect the map to enable those up to
                // the reached level, e.g. Nav0 and Nav1 but not Nav2 for the lesson of the sixth
                // unit.
                nav.interactable = false;
                m.MyNavButtons[i] = nav.gameObject;
            }
        }

        /// <summary>A level: the character choice, two exercise zones and doors with their exercises, the
        /// progress bar of checkpoints, the sounds and settings, and the end-of-level screen.</summary>
        static void Level()
        {
            // Everything in the level hangs under "Level", which is why the test paths start with
            // Level/.
            Transform root = Go("Level", null).transform;
            GameObject cam = MainCamera(root);
            Sounds(root);
            Settings(root, cam);
            Go("Services", root, typeof(KeyboardManager), typeof(InfoManager), typeof(ExZoneTriggerOut));
            var ammo = Add<PlayerCollectablesInventory>("Ammo", root);
            ammo.MyAmmoUI = ammo.gameObject.AddComponent<Text>();

            var lm = Add<LevelManager>("LevelManager", root);
            lm.HuDLevel = Text("HUD", root);
            lm.MenuButton = Go("MenuButton", root);
            // All four loading fields point at one object.
            lm.LoadingImg = lm.loadingSlider = lm.LoadingText = Off("Loading", root);
            lm.MyLvls = Go("Lvls", root);
            lm.MyPlayersContainer = Off("Players", root);
            Button("Pause", root, lm.MyPausedGame);
            Button("Continue", root, lm.MyContinueGame);

            // Index 0 is Daniel and index 1 Vicky; the last test expects index 0 to be the one
            // played when no character is picked.
            var players = new GameObject[2];
            for (int i = 0; i < 2; i++)
            {
                GameObject p = Box(i == 0 ? "Daniel" : "Vicky", lm.MyPlayersContainer.transform, Vector3.zero, Vector3.one, "Default",
                    typeof(Rigidbody), typeof(PlayerController), typeof(CharacterInventory));
                p.tag = "Player";
                // Kinematic bodies are not moved by physics, so the tests can set a player's
                // position directly and have it stay.
                p.GetComponent<Rigidbody>().isKinematic = true;
                Go("Body", p.transform, typeof(MeshRenderer));
                // Both players start inactive; after Vicky is chosen the test expects Daniel not
                // to be found, as GameObject.Find skips inactive objects.
                p.SetActive(false);
                players[i] = p;
            }

            var pm = Add<PlayerManagerInGame>("PlayerManager", root);
            pm.MyCameraPlayer = Go("PlayerCam", root, typeof(Cinemachine.CinemachineVirtualCamera));
            // Start sits at the level's origin and Checkpoint at local x 50; the first test
            // expects the player at (50, 0, 0) after the first exercise.
            pm.MySavePos = new[] { Go("Start", root), Go("Checkpoint", root) };
            pm.MySavePos[1].transform.localPosition = new Vector3(50, 0, 0);

            var sel = Add<PlayerSelectionManager>("Selection", root);
            sel.GamePlayers = players;
            // Both selection fields share one object, whose Daniel, Vicky, Play and Name children
            // are clicked or read as Level/SelectionUI/...
            sel.PlayerSelectionAll = sel.PlayerSelectionUI = Off("SelectionUI", root);
            sel.MyCamera_Daniel = Off("CamDaniel", root);
            sel.MyCamera_Vicky = Off("CamVicky", root);
            sel.VcamPlayer = Go("Vcam", root, typeof(Cinemachine.CinemachineVirtualCamera));
            Transform ui = sel.PlayerSelectionUI.transform;
            sel.DanielButton = Button("Daniel", ui, sel.DanielPlayerSelected).gameObject;
            sel.VickyButton = Button("Vicky", ui, sel.VickyPlayerSelected).gameObject;
            sel.PlayButton = Button("Play", ui, sel.Game_Play).gameObject;
            sel.PlayerSelectLabel = Go("Label", ui);
            sel.Info_ = Go("Info", ui);
            sel.MyPlayerInfosUI = sel.Info_.AddComponent<PlayerSelectionUI_Infos>();
            // The name text is parented to the selection UI and not to Info, so the test reads it
            // at Level/SelectionUI/Name.
            sel.MyPlayerInfosUI.PlayerName = Text("Name", ui);

            var ex = Add<ExManager>("ExManager", root);
            ex.CameraTypes = new[] { Off("ExCam", root) };
            ex.DoorTimelines = new[] { Off("Door", root) };
            ex.CanvasGamePlay = Off("GamePlay", root);
            ex.ExGeneralUI = Off("ExUI", root);
            // Both end-level fields share one canvas, and its Home button returns through
            // lm.MyHomeGame.
            ex.MyEndLevel = ex.MyCanvasEndLevel = Off("EndCanvas", root);
            Button("Home", ex.MyCanvasEndLevel.transform, lm.MyHomeGame);
            // Three fields share the Sky object.
            ex.MyMessageWords = ex.MyMessageAmmo = ex.skyContainer = Go("Sky", root);
            // The first test expects the checkpoint buttons to show these names in this order.
            ex.missionNames = new[] { "Cards", "Locks" };
            // The container is 1000 wide with its pivot at the left middle; the asserted fills of
            // 0.05 and 0.95 correspond to 50 and 950 of that width.
            ex.checkpointContainer = Go("Checkpoints", ex.CanvasGamePlay.transform, typeof(RectTransform), typeof(GridLayoutGroup));
            ((RectTransform)ex.checkpointContainer.transform).sizeDelta = new Vector2(1000, 100);
            ((RectTransform)ex.checkpointContainer.transform).pivot = new Vector2(0, 0.5f);
            ex.progressBar = Go("Progress", ex.CanvasGamePlay.transform, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
            ex.progressBar.rectTransform.sizeDelta = new Vector2(1000, 20);
            // The checkpoint button prefab the manager instantiates; its Mission and Score texts
            // are read through CheckPointBtn, and the button is made non-interactable.
            var cp = Host.Prefab("CheckPoint", typeof(RectTransform), typeof(Image), typeof(Button), typeof(CheckPointBtn)).GetComponent<CheckPointBtn>();
            cp.GetComponent<Button>().interactable = false;
            cp.misionName = Text("Mission", cp.transform);
            cp.score = Text("Score", cp.transform);
            ex.checkpointBtnPrefab = cp.gameObject;

            // Ex0 and Ex1 hold the two exercises that PlayExercise finds at
            // Level/Exercises/Ex{zone}/Game.
            GameObject area = Off("Exercises", root);
            var exercises = new[] { Off("Ex0", area.transform), Off("Ex1", area.transform) };
            // One zone check is shared by both zone triggers.
            var check = Add<LevelCheckExZoneCheck>("ZoneCheck", root);
            var canvases = new GameObject[2];
            for (int i = 0; i < 2; i++)
            {
                // Each exercise's EndEx button closes it through ex.CloseEx, which PlayExercise
                // clicks last.
                ExZoomIn z = Exercise("Game", exercises[i].transform);
                z.EndEx.GetComponent<Button>().onClick.AddListener(ex.CloseEx);
                canvases[i] = Off("ZoneCanvas" + i, root);
                Button("Open", canvases[i].transform, ex.OpenDoor);
                // Zone i is 10 wide and centred at x 20 + 50 * i, so zone 0 spans x 15 to 25 and
                // zone 1 x 65 to 75; the start at 0 and the checkpoint at 50 fall outside both.
                var zone = Box("Zone" + i, root, new Vector3(20 + 50 * i, 0, 0), new Vector3(10, 10, 10), "Default", typeof(ExZoneTrigger)).GetComponent<ExZoneTrigger>();
                zone.GetComponent<BoxCollider>().isTrigger = true;
                zone.MyLevelCanvaInfoCheck = check;
                // Tells each trigger which zone index it stands for, matching its ZoneCanvas and
                // Ex child.
                zone.CurrentExZone = i;
            }
            // One extra-info canvas for each of the seven levels.
            check.CanvasExtraInfoAnaLvl = Enumerable.Range(0, 7).Select(i => Off("ExtraInfo" + i, root)).ToArray();
            // Every level's canvas array points at the same two zone canvases, so whichever level
            // index the map opens finds them.
            check.CanvasEx_lvl_01 = check.CanvasEx_lvl_02 = check.CanvasEx_lvl_03 = check.CanvasEx_lvl_04 = check.CanvasEx_lvl_05 = check.CanvasEx_lvl_06 = check.CanvasEx_lvl_07 = canvases;
            ex.LevelExersices = Enumerable.Repeat(area, 7).ToArray();
            // Likewise every level's exercises are the same two objects, and every slot of
            // LevelExersices is the same container.
            ex.Ex_Lvl_01 = ex.Ex_Lvl_02 = ex.Ex_Lvl_03 = ex.Ex_Lvl_04 = ex.Ex_Lvl_05 = ex.Ex_Lvl_06 = ex.Ex_Lvl_07 = exercises;
        }

        /// <summary>
        /// Clicks the object at a path and runs one frame so the click's effects are visible;
        /// GameObject.Find returns only active objects.
        /// </summary>
        static void Click(string path)
        {
            Host.Click(GameObject.Find(path));
            Host.Frame();
        }

        /// <summary>
        /// Lists loaded scene names in load order, e.g. "Main 1" or "Main End".
        /// </summary>
        static string Loaded() => string.Join(" ", Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name));

        /// <summary>Into the exercise zone, through the door, the exercise scored, and closed.</summary>
        static void PlayExercise(int zone, int score)
        {
            // Moving the player into the zone's trigger box, then running two frames, lets the
            // trigger react before the door is opened.
            PlayerManagerInGame.MyVars.Player_.transform.position = GameObject.Find("Zone" + zone).transform.position;
            Host.Frame(2);
            // The zone's canvas holds the Open button that calls ex.OpenDoor.
            Click("Level/ZoneCanvas" + zone + "/Open");
            // After 3.1 s for the door and another 1.6 s, the exercise's info panel is expected to
            // be showing.
            Host.Advance(3.1f);
            ExZoomIn game = GameObject.Find("Level/Exercises/Ex" + zone + "/Game").GetComponent<ExZoomIn>();
            Host.Advance(1.6f);
            Assert.True(game.InfoEx.activeSelf);
            // A result is set directly out of 4 and the exercise zoomed out; a score of 3 expects
            // Award, a score of 0 expects BadAward.
            game.ExScore = score;
            game.ExTotal = 4;
            game.ZoomOut_();
            Host.Frame();
            Assert.True((score > 0 ? game.Award : game.BadAward).activeSelf);
            Click("Level/Exercises/Ex" + zone + "/Game/EndEx");
        }

        [Fact]
        public void MapToLevelCharacterChoiceExercisesAndTheLevelCompleted()
        {
            // The lesson of the sixth unit opens the map at level 2: level 1 is done, 3 is locked.
            loader.LessonBundlePath = "Lesson12/lesson12";
            // The map is loaded from the "Game/techapps" bundle path while the lesson path selects
            // the starting level.
            loader.loadScene("Menu", "Game/techapps");
            Host.Advance(3);
            Assert.True(GameObject.Find("Nav0").GetComponent<Button>().interactable);
            Assert.True(GameObject.Find("Nav1").GetComponent<Button>().interactable);
            Assert.False(GameObject.Find("Nav2").GetComponent<Button>().interactable);

            // The zeppelin flies to level 1 and back; the tooltip names each.
            Click("Nav0");
            Assert.Equal("Level 1", GameObject.Find("MenuManager/ToolTip/Level").GetComponent<Text>().text);
            Assert.Equal("NORTH AMERICA", GameObject.Find("MenuManager/ToolTip/Continent").GetComponent<Text>().text);
            // After 3.1 s the zeppelin is expected to have reached Point0 at the origin.
            Host.Advance(3.1f);
            Assert.Equal(Vector3.zero, GameObject.Find("Zeppelin").transform.position);
            Click("MenuManager/ToolTip/Close");
            Click("Nav1");
            Assert.Equal("SOUTH AMERICA", GameObject.Find("MenuManager/ToolTip/Continent").GetComponent<Text>().text);

            // Go enters the level shown in the tooltip, the second one, which the HUD names "Level
            // 2".
            Click("MenuManager/ToolTip/Go");
            Host.Advance(4);
            Assert.Equal("Main 1", Loaded());
            Assert.Equal("Level 2", GameObject.Find("HUD").GetComponent<Text>().text);

            // Vicky is chosen and the level starts at its first checkpoint.
            Click("Level/SelectionUI/Vicky");
            Assert.Equal("Vicky", GameObject.Find("Level/SelectionUI/Name").GetComponent<Text>().text);
            Click("Level/SelectionUI/Play");
            Host.Advance(0.2f);
            // The chosen player becomes the one PlayerManagerInGame tracks.
            Assert.Same(GameObject.Find("Level/Players/Vicky"), PlayerManagerInGame.MyVars.Player_);
            Assert.Null(GameObject.Find("Level/Players/Daniel"));
            Assert.True(GameObject.Find("GamePlay").activeSelf);
            Assert.Equal(new[] { "Cards", "Locks" }, Object.FindObjectsOfType<CheckPointBtn>().Select(c => c.misionName.text));
            // The fill before any exercise is kept for comparison with 0.05 below.
            float fill = ExManager.MyVars.progressBar.fillAmount;
            // Pause is expected to disable the player's controller and Continue to enable it
            // again.
            Click("Level/Pause");
            Assert.False(PlayerManagerInGame.MyVars.Player_.GetComponent<PlayerController>().enabled);
            Click("Level/Continue");
            Assert.True(PlayerManagerInGame.MyVars.Player_.GetComponent<PlayerController>().enabled);

            PlayExercise(0, 3);
            // The grid puts the two checkpoints at the bar's two ends, and the fill follows.
            Assert.Equal(new[] { 0.05f, 0.95f }, new[] { fill, ExManager.MyVars.progressBar.fillAmount });
            // The first checkpoint shows the result as score over total, 3 out of 4.
            Assert.Equal("3/4", Object.FindObjectsOfType<CheckPointBtn>()[0].score.text);
            // The exercise index moves on to 1, and the score is stored under level index 1, the
            // second level, and exercise 0.
            Assert.Equal(1, SaveMyData.MyVars.CurrentEx);
            Assert.Equal(3, SaveMyData.MyVars.MyScoreAnaLvl[1][0]);
            // The first zone's canvas is expected to be gone, and the player to be back at the
            // checkpoint at x 50.
            Assert.False(GameObject.Find("Level/ZoneCanvas0"));
            Assert.Equal(new Vector3(50, 0, 0), PlayerManagerInGame.MyVars.Player_.transform.position);
            Assert.True(RenderSettings.fog);

            // A score of 0 on the last exercise still completes the level.
            PlayExercise(1, 0);
            Assert.True(ExManager.MyVars.GameLevelComplete);
            Assert.Equal(0, SaveMyData.MyVars.MyScoreAnaLvl[1][1]);
            Click("Level/EndCanvas/Home");
            Host.Advance(4);

            // Back on the map: level 2 is completed and level 3 is open.
            Assert.Equal("Main Menu", Loaded());
            // The second level (index 1) is marked done and the map is expected to sit at index 2,
            // with Nav2 open and Nav3 still closed.
            Assert.True(SaveMyData.MyVars.LevelsCompleted[1]);
            Assert.Equal(2, MenuManager.MyVars.MyLevel);
            Assert.True(GameObject.Find("Nav2").GetComponent<Button>().interactable);
            Assert.False(GameObject.Find("Nav3").GetComponent<Button>().interactable);
            // No error may have been logged anywhere in the run.
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void ADamageZoneKeepsFlashingTheCharacterWhileHeStaysInIt()
        {
            // Filled inside the Build callback, so it is set only once Build has run.
            Renderer body = null;
            Host.Build(() =>
            {
                GameObject player = Box("Player", null, Vector3.zero, Vector3.one, "Default", typeof(Rigidbody), typeof(CharacterHealth), typeof(Animator));
                player.GetComponent<Rigidbody>().isKinematic = true;
                body = Add<MeshRenderer>("Body", player.transform);
                Go("HealthBar_", null, typeof(HealthBar));
                // The spikes trigger is twice the player's size at the same point, so the player
                // is inside it from the start.
                var zone = Box("Spikes", null, Vector3.zero, Vector3.one * 2, "Default", typeof(FlashingChar)).GetComponent<FlashingChar>();
                zone.GetComponent<Collider>().isTrigger = true;
                zone.Target = player;
                zone.DamageEffe = Go("Sparks", zone.transform, typeof(ParticleSystem));
            });
            // Past flashTime (4 s) the body still turns red and back.
            Host.Advance(5);
            // Thirty frames are sampled; seeing both red and not red proves the body still changes
            // color after 5 s.
            var seen = new System.Collections.Generic.HashSet<bool>();
            for (int i = 0; i < 30; i++, Host.Frame()) seen.Add(body.material.color == Color.red);
            Assert.Equal(2, seen.Count);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void TheLastLevelCompletedLoadsTheEndAndTheMapStartsOverAtLevelOne()
        {
            // A later visit to the map opens at the saved level, the seventh.
            SaveMyData.MyVars.MenuLoadedOnce = true;
            SaveMyData.MyVars.MyLeveLSave = 6;
            loader.loadScene("Menu", "Game/techapps");
            Host.Advance(3);
            Assert.True(GameObject.Find("Nav6").GetComponent<Button>().interactable);
            Click("MenuManager/Main");
            Host.Advance(4);
            Assert.Equal("Level 7", GameObject.Find("HUD").GetComponent<Text>().text);

            // Daniel is the character when none is picked.
            Click("Level/SelectionUI/Play");
            Host.Advance(0.2f);
            Assert.Same(GameObject.Find("Level/Players/Daniel"), PlayerManagerInGame.MyVars.Player_);
            // Scores of 4 and 2 finish both exercises of the last level.
            PlayExercise(0, 4);
            PlayExercise(1, 2);
            Click("Level/EndCanvas/Home");
            Host.Advance(4);
            // Finishing the seventh level loads End instead of the map, marks index 6 done and
            // sets the saved level back to 0.
            Assert.Equal("Main End", Loaded());
            Assert.True(SaveMyData.MyVars.LevelsCompleted[6]);
            Assert.Equal(0, SaveMyData.MyVars.MyLeveLSave);
            Assert.Empty(Host.Errors);
        }
    }
}
