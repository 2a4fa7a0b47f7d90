/*
 * Handles in-level actions: reload, return home, pause, continue and quit, plus placing the chosen
 * player once a level loads. Awake sets the static MyVars so other scripts can call these methods.
 * MyLevelGame spawns the selected player at the saved checkpoint after a short delay.
 * MyReloadAction and MyHomeGame clear the run's progress in SaveMyData and load a scene through
 * lib.AssetBundleLoader, and MyHomeGame also advances to the next level after a completed one.
 */
using System.Collections;
using Platformer;
using UnityEngine;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{
    public static LevelManager MyVars;
    public GameObject MenuButton;
    public GameObject MyLvls;
    public GameObject MyPlayersContainer;
    public GameObject DynamicBG;
    public GameObject LoadingImg;
    public GameObject loadingSlider;
    public GameObject LoadingText;
    public Gun gun;
    public Text HuDLevel;
    public bool EndGame;

    void Start()
    {
        Application.targetFrameRate = 60;
        // On mobile platforms the on-screen controller held by ExManager is switched on.
        if (Application.isMobilePlatform)
        {
            ExManager.MyVars.AndroidController.SetActive(true);
        }
    }

    void OnEnable()
    {
        // MyLevel is zero-based, so index 0 is shown as "Level 1". This refreshes on every enable.
        HuDLevel.text = "Level " + (MenuManager.MyVars.MyLevel + 1).ToString();
    }


    void Update() { }
    void Awake() {
        MyVars = this;
    }

    public void MyReloadAction()
    {
        AudioClipManager.MyVars.PlayASound(AudioClipManager.MyVars.UIclick_);
        MenuButton.SetActive(false);
        LoadingImg.SetActive(true);
        loadingSlider.SetActive(true);
        this.LoadingText.SetActive(true);
        AudioClipManager.MyVars.BgmusicAudioSource.Stop();
        ExManager.MyVars.MyEndLevel.SetActive(false);
        ExManager.MyVars.MyCanvasEndLevel.SetActive(false);
        // Reloading keeps the current level but resets the run: exercise, coins, ammo and
        // checkpoint index return to 0, and LevelLoadedOnce is cleared.
        SaveMyData.MyVars.MyLeveLSave = MenuManager.MyVars.MyLevel;
        ExManager.MyVars.CurrentEx = 0;
        SaveMyData.MyVars.Coins = 0;
        SaveMyData.MyVars.MySaveAmmo = 0;
        ResetOnDeath.CurPosDead = 0;
        SaveMyData.MyVars.CurrentEx = ExManager.MyVars.CurrentEx;
        SaveMyData.MyVars.LevelLoadedOnce = false;
        ExManager.MyVars.CanvasGamePlay.SetActive(false);
        // The scene name is the zero-based level number, e.g. level 2 loads scene "2" from the
        // Game/techapps bundle.
        lib.AssetBundleLoader.Instance.loadScene(MenuManager.MyVars.MyLevel.ToString(), "Game/techapps", true);

    }

    public void MyLevelGame()
    {
        MyPlayersContainer.SetActive(true);
        // DelaySome waits 0.1 s before reading Player_, so the assignment two lines below has
        // already happened when it positions the player.
        StartCoroutine(DelaySome());
        SaveMyData.MyVars.LevelLoadedOnce = true;
        PlayerManagerInGame.MyVars.Player_ = PlayerSelectionManager.MyVars.GamePlayers[SaveMyData.MyVars.CurentPlayer];
        PlayerManagerInGame.MyVars.Player_.SetActive(true);
        PlayerManagerInGame.MyVars.Player_.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
    }

    IEnumerator DelaySome()
    {
        yield return new WaitForSeconds(0.1f);
        print("PLAYER CURRENT POSITION" + ResetOnDeath.CurPosDead);
        // CurPosDead indexes the checkpoint list MySavePos. Reload and home both set it to 0,
        // which spawns at the first saved position.
        PlayerManagerInGame.MyVars.Player_.transform.localPosition = PlayerManagerInGame.MyVars.MySavePos[ResetOnDeath.CurPosDead].transform.localPosition;
        PlayerManagerInGame.MyVars.Player_.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        ExManager.MyVars.CanvasGamePlay.SetActive(true);
        ExManager.MyVars.InitializeProgressBar();
        AudioClipManager.MyVars.FadeInBgMusic();
    }


    public void MyHomeGame()
    {
        AudioClipManager.MyVars.PlayASound(AudioClipManager.MyVars.UIclick_);
        AudioClipManager.MyVars.BgmusicAudioSource.Stop();
        MenuButton.SetActive(false);
        LoadingImg.SetActive(true);
        loadingSlider.SetActive(true);
        this.LoadingText.SetActive(true);
        ExManager.MyVars.CurrentEx = 0;
        SaveMyData.MyVars.CurrentEx = ExManager.MyVars.CurrentEx;

        // Only a completed level advances progress. Levels 0 to 5 move to the next one, while
        // level 6 wraps MyLevel to 0 and sets EndGame, so MyHomeMenu loads the End scene instead
        // of Menu.
        if (ExManager.MyVars.GameLevelComplete)
        {
            SaveMyData.MyVars.LevelsCompleted[MenuManager.MyVars.MyLevel] = true;
            if (MenuManager.MyVars.MyLevel < 6)
            {
                MenuManager.MyVars.MyLevel++;
                SaveMyData.MyVars.MyLeveLSave = MenuManager.MyVars.MyLevel;
            }
            else
            {
                MenuManager.MyVars.MyLevel = 0;
                SaveMyData.MyVars.MyLeveLSave = 0;
                EndGame = true;
            }
        }

        SaveMyData.MyVars.LevelLoadedOnce = false;
        ResetOnDeath.CurPosDead = 0;
        SaveMyData.MyVars.Coins = 0;
        SaveMyData.MyVars.MySaveAmmo = 0;
        StartCoroutine("MyHomeMenu");
    }

    public IEnumerator MyHomeMenu()
    {
        if (EndGame == false)
        {
            lib.AssetBundleLoader.Instance.loadScene("Menu", "Game/techapps", true);
        }
        else
        {
            lib.AssetBundleLoader.Instance.loadScene("End", "Game/techapps", true);
        }

        yield return null;
    }

    public void MyContinueGame()
    {

        StartCoroutine(RenableShooting());
        // Pairs with MyPausedGame, which disables the same PlayerController under the same scene
        // check.
        if (KeyboardManager.MyVars.MyScene.name != "Menu" && KeyboardManager.MyVars.MyScene.name != "End")
        {
            PlayerManagerInGame.MyVars.Player_.GetComponent<PlayerController>().enabled = true;
        }
        AudioClipManager.MyVars.BgmusicAudioSource.volume = 1f;
        AudioClipManager.MyVars.PlayASound(AudioClipManager.MyVars.UIclick_X);
    }

    /// <summary>
    /// The Gun lookup happens when the coroutine starts. The cursor is hidden half a second later,
    /// and only if a Gun was found.
    /// </summary>
    IEnumerator RenableShooting()
    {
        Gun g = FindObjectOfType<Gun>();
        yield return new WaitForSeconds(0.5f);
        if (g != null)
        {
            Cursor.visible = false;
        }
    }

    public void MyPausedGame()
    {
        AudioClipManager.MyVars.PlayASound(AudioClipManager.MyVars.UIclick_);
        Gun g = FindObjectOfType<Gun>();

        if (KeyboardManager.MyVars.MyScene.name != "Menu" && KeyboardManager.MyVars.MyScene.name != "End")
        {
            PlayerManagerInGame.MyVars.Player_.GetComponent<PlayerController>().enabled = false;
        }
    }

    public void MyAppQuit()
    {
        lib.AssetBundleLoader.Instance.loadScene("LessonMenu", lib.AssetBundleLoader.Instance.LessonBundlePath, true);
    }


}
