/*
 * Downloads per-chapter zip archives over HTTP, unpacks them under the app's persistent data
 * folder, and records each unit's and chapter's downloaded state as PlayerPrefs booleans that are
 * mirrored into MainMenuManager's menu infos. Button handlers set one of three mode flags, fill
 * the chapter and unit queues, and, on the all-units path, hand each URL to DownloadToExtract.
 * That coroutine raises canExtract when its request returns, Update turns the flag into
 * ExtractFile, and the extract coroutines either start the next queued download or, once the queue
 * is empty, unpack every queued chapter. After each change, UpdateScriptablesFromPlayerPrefs
 * re-derives the download, delete and travel buttons from the stored flags. pathToSave,
 * currentUnitFile and currentChapterFile describe one file at a time, so starting another download
 * overwrites them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using DownloadableContent;
using DG.Tweening;
using lib;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class DownloadManager_ : MonoBehaviour
{
    /// <summary>
    /// Singleton reference set in Awake so other components, such as DownloadPopPupManager, can
    /// read the mode flags and the indices of the file in flight; if several instances exist, the
    /// last one to wake wins.
    /// </summary>
    public static DownloadManager_ MyVars;
    /// <summary>
    /// Upper bound of every per-unit loop here; MainMenuManager.MyVars.MyMenuInfos must have at
    /// least this many entries or the loops throw.
    /// </summary>
    public int TotalUnits;


    public int checkEvent = 0;
    public string downPathFolder = "VR/Units";


    public int totalDownloadedUnits;

    public int totalChapters;


    /// <summary>
    /// Unit and chapter of the file being downloaded, set by DownloadUnitFiles and
    /// DownloadAllUnitFiles and read by the popup for its labels.
    /// </summary>
    public int currentChapterFile;
    public int currentUnitFile;

    public int nextChapterCounter;
    public int nextUnitCounter;
    /// <summary>
    /// Local zip path of the file in flight; the download writes to it and extraction deletes it,
    /// so each step must finish before the next download rebuilds it.
    /// </summary>
    public string pathToSave;
    public UnityWebRequest uwr;

    /// <summary>
    /// Base address built by GetWebLink; it is not filled until that coroutine's request returns.
    /// </summary>
    public string webURL;


    /// <summary>
    /// Chapter indices still to download for the unit in work; each download call removes index 0,
    /// and extraction starts only once this list is empty.
    /// </summary>
    public List<int> chapterForDownload = new List<int>();
    /// <summary>
    /// Units still to process in all-units mode; index 0 is the unit in work and is removed only
    /// after all its chapters are extracted.
    /// </summary>
    public List<int> unitsForDownload = new List<int>();

    /// <summary>
    /// Chapter indices still to unpack, filled together with chapterForDownload but drained
    /// separately, one entry per archive extracted.
    /// </summary>
    public List<int> chapterForExtraction = new List<int>();
    public List<int> unitForDelete = new List<int>();

    public int listIndexing;
    public int TotalFiles = 2;


    /// <summary>
    /// Raised by DownloadToExtract and consumed by Update, which starts ExtractFile from the main
    /// loop.
    /// </summary>
    public bool canExtract;

    /// <summary>
    /// Mode flags; each action method sets exactly one of the three to true, and ExtractFile and
    /// the popup branch on whichever is set.
    /// </summary>
    public bool downloadAllUnits;
    public bool downloadSingleUnit;
    public bool downloadSingleFile;
    public bool checkDonwloadedFile;
    public int howmanytimesEntered;


    public GameObject downChapter_btn;
    public GameObject downUnit_btn;
    public GameObject downUnitAll_btn;

    public GameObject deleteChapter_btn;
    public GameObject deleteUnit_btn;
    public GameObject deleteUnitAll_btn;

    public GameObject downloadPopUp;
    public GameObject deletePopUp;
    public GameObject noInternetPopUp;
    public GameObject TravelBtn;

    public int saveChapterCounter;


    // Start is called before the first frame update
    private void Start()
    {
        // The link fetch runs as a coroutine, so webURL is filled some frames later, while the
        // flag sync below runs at once.
        StartCoroutine(GetWebLink());
        MainSettings.Instance.IsVR = true;
        UpdateScriptablesFromPlayerPrefs();
    }


    public void ChapterDownAction()
    {
        downloadAllUnits = false;
        downloadSingleUnit = false;
        downloadSingleFile = true;
    }

    public void UnitDownAction()
    {
        downloadAllUnits = false;
        downloadSingleUnit = true;
        downloadSingleFile = false;
    }

    public void AllDownAction()
    {
        downloadAllUnits = true;
        downloadSingleUnit = false;
        downloadSingleFile = false;
    }

    /// <summary>
    /// Copies the stored flags into MyMenuInfos, then refreshes the chapter buttons and enables
    /// Travel only when the current chapter is marked downloaded. Keys are "Unit{n}" for a whole
    /// unit and "Unit{n}Chapter_{c}" for a chapter, e.g. "Unit2Chapter_0".
    /// </summary>
    public void UpdateScriptablesFromPlayerPrefs()
    {
        for (var i = 0; i < TotalUnits; i++)
        {
            MainMenuManager.MyVars.MyMenuInfos[i].UnitDownloaded = PlayerPrefsX.GetBool("Unit" + i);
            // This class assumes three chapters per unit throughout, so each Chapter array needs
            // at least three slots.
            for (var j = 0; j < 3; j++)
            {
                MainMenuManager.MyVars.MyMenuInfos[i].Chapter[j] =
                    PlayerPrefsX.GetBool("Unit" + i + "Chapter_" + j);
                print("Current Chapter Status:" + MainMenuManager.MyVars.MyMenuInfos[i].Chapter[j]);
            }
        }

        CheckDownAndDeleteBtnChapter();
        if (MainMenuManager.MyVars.MyMenuInfos[MainMenuManager.CurrentUnit]
            .Chapter[MainMenuManager.CurrentChapter])
        {
            TravelBtn.GetComponent<Button>().interactable = true;
        }
        else
        {
            TravelBtn.GetComponent<Button>().interactable = false;
        }
    }

    /// <summary>
    /// The stored flag of the current chapter decides whether download or delete is usable, and
    /// only the usable button's component has its file description refreshed.
    /// </summary>
    public void CheckDownAndDeleteBtnChapter()
    {
        if (PlayerPrefsX.GetBool("Unit" +
                                 MainMenuManager.CurrentUnit
                                 + "Chapter_" + MainMenuManager.CurrentChapter))
        {
            downChapter_btn.GetComponent<Button>().interactable = false;
            deleteChapter_btn.GetComponent<Button>().interactable = true;
            UpdateDeleteChapterValues();
        }
        else
        {
            print("check current chapter false" + PlayerPrefsX
                .GetBool("Unit" + MainMenuManager.CurrentUnit).ToString());
            downChapter_btn.GetComponent<Button>().interactable = true;
            UpdateDownChapterValues();
            deleteChapter_btn.GetComponent<Button>().interactable = false;
        }
    }

    /// <summary>
    /// Describes the current chapter in the first file slot of the delete group: for unit 2,
    /// chapter 1 the id is "U2C1" and the name comes from TitleChapter. The status fields are reset
    /// to not downloaded, with no ETag and zero sizes.
    /// </summary>
    public void UpdateDeleteChapterValues()
    {
        deleteChapter_btn.GetComponent<DeleteGroup>().files[0].URL = "https://remote.host/Unit" +
                                                                     MainMenuManager.CurrentUnit
                                                                     + "Chapter_" +
                                                                     MainMenuManager.CurrentChapter +
                                                                     ".zip";
        deleteChapter_btn.GetComponent<DeleteGroup>().files[0].name =
            MainMenuManager.MyVars.MyMenuInfos[MainMenuManager.CurrentUnit]
                .TitleChapter[MainMenuManager.CurrentChapter];
        deleteChapter_btn.GetComponent<DeleteGroup>().files[0].id = "U" + MainMenuManager.CurrentUnit
                                                                    + "C" +
                                                                    MainMenuManager.CurrentChapter;
        deleteChapter_btn.GetComponent<DeleteGroup>().files[0].unit = MainMenuManager.CurrentUnit;
        deleteChapter_btn.GetComponent<DeleteGroup>().files[0].chapter = MainMenuManager.CurrentChapter;
        deleteChapter_btn.GetComponent<DeleteGroup>().files[0].isDownloaded = false;
        deleteChapter_btn.GetComponent<DeleteGroup>().files[0].isUpdated = false;
        deleteChapter_btn.GetComponent<DeleteGroup>().files[0].remoteETag = "";

        deleteChapter_btn.GetComponent<DeleteGroup>().files[0].remoteFileSize = 0;
        deleteChapter_btn.GetComponent<DeleteGroup>().files[0].localFileSize = 0;
    }

    /// <summary>
    /// Writes the same description as the delete group into the download button's
    /// ChapterDownLoader, so that button targets the current chapter.
    /// </summary>
    public void UpdateDownChapterValues()
    {
        downChapter_btn.GetComponent<ChapterDownLoader>().files[0].URL = "https://remote.host/Unit" +
                                                                         MainMenuManager.CurrentUnit
                                                                         + "Chapter_" +
                                                                         MainMenuManager.CurrentChapter +
                                                                         ".zip";
        downChapter_btn.GetComponent<ChapterDownLoader>().files[0].name =
            MainMenuManager.MyVars.MyMenuInfos[MainMenuManager.CurrentUnit]
                .TitleChapter[MainMenuManager.CurrentChapter];
        downChapter_btn.GetComponent<ChapterDownLoader>().files[0].id = "U" + MainMenuManager.CurrentUnit
                                                                        + "C" +
                                                                        MainMenuManager.CurrentChapter;
        downChapter_btn.GetComponent<ChapterDownLoader>().files[0].unit = MainMenuManager.CurrentUnit;
        downChapter_btn.GetComponent<ChapterDownLoader>().files[0].chapter = MainMenuManager.CurrentChapter;
        downChapter_btn.GetComponent<ChapterDownLoader>().files[0].isDownloaded = false;
        downChapter_btn.GetComponent<ChapterDownLoader>().files[0].isUpdated = false;
        downChapter_btn.GetComponent<ChapterDownLoader>().files[0].remoteETag = "";

        downChapter_btn.GetComponent<ChapterDownLoader>().files[0].remoteFileSize = 0;
        downChapter_btn.GetComponent<ChapterDownLoader>().files[0].localFileSize = 0;
    }

    public void OnDownloadCompleteUpdatePlayerPrefs()
    {
    }

    /// <summary>
    /// Only the unit's own "Unit{n}" flag decides this, not its chapter flags; CheckIfUnitCompleted
    /// and RealExtract are what set it.
    /// </summary>
    public void CheckDownAndDeleteBtnUnit()
    {
        print("AFTER DELETE A CHAPTER SHOULD ENTER HERE" + PlayerPrefsX
            .GetBool("Unit" + MainMenuManager.CurrentUnit).ToString());
        if (!PlayerPrefsX.GetBool("Unit" + MainMenuManager.CurrentUnit))
        {
            downUnit_btn.GetComponent<Button>().interactable = true;
            UpdateDownUnitValues();
            deleteUnit_btn.GetComponent<Button>().interactable = false;
        }
        else
        {
            downUnit_btn.GetComponent<Button>().interactable = false;
            UpdateDeleteUnitValues();
            deleteUnit_btn.GetComponent<Button>().interactable = true;
        }
    }


    public void UpdateDeleteUnitValues()
    {
        // Fills all three chapter slots, so DeleteGroup.files needs at least three entries; every
        // slot gets the same fixed name.
        for (var i = 0; i < 3; i++)
        {
            deleteUnit_btn.GetComponent<DeleteGroup>().files[i].URL = "https://remote.host/Unit" +
                                                                      MainMenuManager.CurrentUnit
                                                                      + "Chapter_" + i + ".zip";
            deleteUnit_btn.GetComponent<DeleteGroup>().files[i].name = "Tour 1-3";
            deleteUnit_btn.GetComponent<DeleteGroup>().files[i].id = "U" + MainMenuManager.CurrentUnit + "C" +
                                                                     i;
            deleteUnit_btn.GetComponent<DeleteGroup>().files[i].unit = MainMenuManager.CurrentUnit;
            deleteUnit_btn.GetComponent<DeleteGroup>().files[i].chapter = i;
        }
    }

    public void UpdateDownUnitValues()
    {
        print("MainMenuManager.CurrentUnit" + MainMenuManager.CurrentUnit);
        // Only URL, unit and chapter are set per slot; names and status fields keep their earlier
        // values.
        for (var i = 0; i < 3; i++)
        {
            downUnit_btn.GetComponent<ChapterDownLoader>().files[i].URL = "https://remote.host/Unit" +
                                                                          MainMenuManager.CurrentUnit
                                                                          + "Chapter_" + i + ".zip";
            downUnit_btn.GetComponent<ChapterDownLoader>().files[i].unit = MainMenuManager.CurrentUnit;
            downUnit_btn.GetComponent<ChapterDownLoader>().files[i].chapter = i;
        }
    }

    /// <summary>
    /// Recomputes the two all-units buttons from the stored flags: counter counts units flagged
    /// complete, counter2 counts chapter flags across all units.
    /// </summary>
    public void CheckDownAndDeletBtnUnitAll()
    {
        var counter = 0;
        var counter2 = 0;
        for (var i = 0; i < TotalUnits; i++)
        {
            if (!PlayerPrefsX.GetBool("Unit" + i))
            {
                // Download-all is switched on when any unit is incomplete; the guard only skips
                // the write when it is already on.
                if (!downUnitAll_btn.GetComponent<Button>().interactable)
                {
                    downUnitAll_btn.GetComponent<Button>().interactable = true;
                    deleteUnitAll_btn.GetComponent<Button>().interactable = false;
                }
            }
            else
            {
                deleteUnitAll_btn.GetComponent<Button>().interactable = true;
                counter++;
            }


            for (var j = 0; j < 3; j++)
            {
                if (PlayerPrefsX.GetBool("Unit" + i + "Chapter_" + j)) counter2++;
            }
        }

        // Overrides the delete state set in the loop, enabling delete-all whenever any chapter
        // flag is set. Example: TotalUnits 2 with only "Unit1Chapter_2" stored gives counter 0 and
        // counter2 1, so both delete and download end up enabled.
        if (counter2 > 0)
        {
            deleteUnitAll_btn.GetComponent<Button>().interactable = true;
        }
        else
        {
            deleteUnitAll_btn.GetComponent<Button>().interactable = false;
        }

        // Download-all is turned off only when every unit's flag is set.
        if (counter == TotalUnits)
        {
            downUnitAll_btn.GetComponent<Button>().interactable = false;
        }
    }

    /// <summary>
    /// The connection is checked before any state changes; when it is down, only the no-internet
    /// popup is shown.
    /// </summary>
    public void DownSingleChapterActions()
    {
        print("connection status" + ConnectionHandler.GetConnectionStatus());
        if (ConnectionHandler.GetConnectionStatus())
        {
            downloadAllUnits = false;
            downloadSingleUnit = false;
            downloadSingleFile = true;
            downloadPopUp.SetActive(true);
            DownloadSingleChapterFiles();
        }
        else
        {
            downloadPopUp.SetActive(false);
            noInternetPopUp.SetActive(true);
        }
    }

    public void DownloadSingleChapterFiles()
    {
        print("entered new download method for chapter");
        currentChapterFile = MainMenuManager.CurrentChapter;
        // Path.GetFileName keeps only the file-name part, so the archive sits directly in
        // persistentDataPath.
        pathToSave = Path.Combine(Application.persistentDataPath,
            Path.GetFileName("Unit" + MainMenuManager.CurrentUnit + "Chapter_" + MainMenuManager.CurrentChapter +
                             ".zip"));
        var URL = webURL + "/Unit" + MainMenuManager.CurrentUnit + "Chapter_" + MainMenuManager.CurrentChapter +
                  ".zip";
    }

    /// <summary>
    /// Makes the first queued chapter of the current unit the file in flight and removes it from
    /// the queue; chapterForDownload must not be empty, or index 0 throws.
    /// </summary>
    public void DownloadUnitFiles()
    {
        currentUnitFile = MainMenuManager.CurrentUnit;
        currentChapterFile = chapterForDownload[0];
        downloadPopUp.SetActive(true);
        print("entered new download method for Units");
        pathToSave = Path.Combine(Application.persistentDataPath,
            Path.GetFileName("Unit" + MainMenuManager.CurrentUnit + "Chapter_" + chapterForDownload[0] + ".zip"));
        var URL = webURL + "/Unit" + MainMenuManager.CurrentUnit + "Chapter_" + chapterForDownload[0] + ".zip";

        chapterForDownload.RemoveAt(0);
    }

    /// <summary>
    /// Queues each chapter of the current unit not yet marked in MyMenuInfos, e.g. chapters 0 and 2
    /// when only 1 is downloaded; chapterForExtraction is appended to, not cleared.
    /// </summary>
    public void FillTheChapterList()
    {
        chapterForDownload.Clear();
        for (var i = 0; i < 3; i++)
            if (!MainMenuManager.MyVars.MyMenuInfos[MainMenuManager.CurrentUnit].Chapter[i])
            {
                chapterForExtraction.Add(i);
                chapterForDownload.Add(i);
            }
    }


    /// <summary>
    /// Pairs the first queued unit with its first queued chapter and removes that chapter before
    /// the request starts, so RealExtractAll finds an empty queue after the last file's request
    /// returns. Both lists must be non-empty.
    /// </summary>
    public void DownloadAllUnitFiles()
    {
        print("entered new download method for Units");
        currentChapterFile = chapterForDownload[0];
        currentUnitFile = unitsForDownload[0];
        downloadPopUp.SetActive(true);
        pathToSave = Path.Combine(Application.persistentDataPath,
            Path.GetFileName("Unit" + unitsForDownload[0] + "Chapter_" + chapterForDownload[0] + ".zip"));
        var URL = webURL + "/Unit" + unitsForDownload[0] + "Chapter_" + chapterForDownload[0] + ".zip";
        chapterForDownload.RemoveAt(0);
        StartCoroutine(DownloadToExtract(URL));
    }

    private IEnumerator DownloadToExtract(string URL)
    {
        // DownloadFileHandler appends and no Range is sent, so a part left by a broken download goes first.
        File.Delete(pathToSave);
        uwr = new UnityWebRequest(URL, UnityWebRequest.kHttpVerbGET);
        uwr.downloadHandler = new DownloadFileHandler(pathToSave, 4096, FileShare.ReadWrite);
        yield return uwr.SendWebRequest();
        // Extraction is not started here but signalled to Update through this flag.
        canExtract = true;
    }

    /// <summary>
    /// Queues every unit not marked downloaded, then the missing chapters of the first one, and
    /// starts the first download; RealExtractAll continues the chain from there.
    /// </summary>
    public void DownAllActions()
    {
        if (ConnectionHandler.GetConnectionStatus())
        {
            downloadAllUnits = true;
            downloadSingleUnit = false;
            downloadSingleFile = false;
            FillTheUnitList();
            FillTheAllChapterList();
            DownloadAllUnitFiles();
        }
        else
        {
            noInternetPopUp.SetActive(true);
        }
    }

    /// <summary>
    /// Appends to unitsForDownload without clearing it first.
    /// </summary>
    public void FillTheUnitList()
    {
        print("ONly once");
        for (var i = 0; i < TotalUnits; i++)
            if (!MainMenuManager.MyVars.MyMenuInfos[i].UnitDownloaded)
                unitsForDownload.Add(i);
    }

    /// <summary>
    /// Works like FillTheChapterList but for unitsForDownload[0], so the unit queue must not be
    /// empty.
    /// </summary>
    public void FillTheAllChapterList()
    {
        chapterForDownload.Clear();
        for (var i = 0; i < 3; i++)
            if (!MainMenuManager.MyVars.MyMenuInfos[unitsForDownload[0]].Chapter[i])
            {
                chapterForExtraction.Add(i);
                chapterForDownload.Add(i);
            }
    }

    public void DownUnitActions()
    {
        if (ConnectionHandler.GetConnectionStatus())
        {
            downloadAllUnits = false;
            downloadSingleUnit = true;
            downloadSingleFile = false;
            FillTheChapterList();
            DownloadUnitFiles();
        }
        else
        {
            noInternetPopUp.SetActive(true);
        }
    }

    /// <summary>
    /// Also clears the unit flag, because a unit with any chapter missing is not complete; only
    /// flags change here, and then everything is re-read.
    /// </summary>
    public void YesDeleteChapter()
    {
        print("yes delete chapter from saveloadmanager");
        PlayerPrefsX.SetBool("Unit" + MainMenuManager.CurrentUnit, false);
        PlayerPrefsX.SetBool(
            "Unit" + MainMenuManager.CurrentUnit + "Chapter_" +
            MainMenuManager.CurrentChapter, false);
        MainMenuManager.MyVars.MyMenuInfos[MainMenuManager.CurrentUnit].UnitDownloaded = false;

        UpdateScriptablesFromPlayerPrefs();
    }

    /// <summary>
    /// Clears the unit flag and all three chapter flags of the current unit, then re-reads them so
    /// the buttons follow.
    /// </summary>
    public void YesDeleteUnit()
    {
        PlayerPrefsX.SetBool("Unit" + MainMenuManager.CurrentUnit, false);
        for (var i = 0; i < 3; i++)
        {
            PlayerPrefsX.SetBool(
                "Unit" + MainMenuManager.CurrentUnit + "Chapter_" + i, false);
        }

        UpdateScriptablesFromPlayerPrefs();
    }

    public void YesDeleteAll()
    {
        for (var i = 0; i < TotalUnits; i++)
        {
            PlayerPrefsX.SetBool("Unit" + i, false);
            print("DELETE ALL " + i);
            for (var j = 0; j < 3; j++)
            {
                PlayerPrefsX.SetBool("Unit" + i + "Chapter_" + j, false);
            }
        }

        UpdateScriptablesFromPlayerPrefs();
    }

    public void AbortCurrentDownload()
    {
    }

    /// <summary>
    /// Resetting canExtract right after starting the coroutine makes each returned request start
    /// exactly one ExtractFile.
    /// </summary>
    private void Update()
    {
        if (canExtract)
        {
            print("download complete OK START EXTRACTION");
            StartCoroutine(ExtractFile());
            canExtract = false;
        }
    }

    private void Awake()
    {
        // Awake runs before any Start in the scene, so MyVars is set before other components'
        // Start methods use it.
        MyVars = this;
    }

    /// <summary>
    /// Waits for DBConnectionManager to fetch its remote address, then strips "platform_OS/" from
    /// it and appends the VR units path to form the base of each download URL.
    /// </summary>
    private IEnumerator GetWebLink()
    {
        yield return DBConnectionManager.Instance.GetURL();
        Debug.Log("new web link" + DBConnectionManager.Instance.remoteURL.Replace("platform_OS/", ""));
        webURL = DBConnectionManager.Instance.remoteURL.Replace("platform_OS/", "") + "OculusVR/Units";
    }

    /// <summary>
    /// In both single modes, marks the unit complete if all three chapters are now flagged and
    /// refreshes half a second later; Invoke finds the method by its name string, so renaming
    /// UpdateScriptablesFromPlayerPrefs breaks this call.
    /// </summary>
    public void SaveCurrentDownloadedChapter()
    {
        if (downloadSingleFile)
        {
            CheckIfUnitCompleted();
            Invoke("UpdateScriptablesFromPlayerPrefs", 0.5f);
        }


        if (downloadSingleUnit)
        {
            CheckIfUnitCompleted();
            Invoke("UpdateScriptablesFromPlayerPrefs", 0.5f);
        }
    }

    /// <summary>
    /// Counts the current unit's stored chapter flags and only ever sets the unit flag to true,
    /// never to false; e.g. with chapters 0 and 2 flagged the count is 2 and the unit flag stays as
    /// it was.
    /// </summary>
    public void CheckIfUnitCompleted()
    {
        var chapterCompleted = 0;
        for (var i = 0; i < 3; i++)
            if (PlayerPrefsX.GetBool("Unit" + MainMenuManager.CurrentUnit + "Chapter_" + i))
                chapterCompleted += 1;


        if (chapterCompleted == 3)
            PlayerPrefsX.SetBool("Unit" + MainMenuManager.CurrentUnit, true);

        Debug.Log("Unit: " + MainMenuManager.CurrentUnit + "chapter: " + MainMenuManager.CurrentChapter);
    }

    /// <summary>
    /// Single-chapter mode unpacks here directly; the other two modes hand over to coroutines that
    /// choose between downloading the next file and extracting.
    /// </summary>
    private IEnumerator ExtractFile()
    {
        if (downloadSingleFile)
        {
            print("extract now at path" + Application.persistentDataPath);
            // Unpacks into a per-unit folder, e.g. unit 1 goes under VR/Units/Unit_1; the zip is
            // deleted only after decompress_File has been waited on.
            yield return lzip.decompress_File(Application.persistentDataPath + "/Unit" +
                                              MainMenuManager.CurrentUnit +
                                              "Chapter_" + MainMenuManager.CurrentChapter + ".zip",
                Application.persistentDataPath + "/VR/Units/Unit_" +
                MainMenuManager.CurrentUnit);

            File.Delete(pathToSave);
            MainMenuManager.MyVars.MyMenuInfos[MainMenuManager.CurrentUnit]
                .Chapter[MainMenuManager.CurrentChapter] = true;
            PlayerPrefsX.SetBool(
                "Unit" + MainMenuManager.CurrentUnit + "Chapter_" + MainMenuManager.CurrentChapter, true);
            downloadPopUp.SetActive(false);
            UpdateScriptablesFromPlayerPrefs();
        }
        else if (downloadSingleUnit)
        {
            StartCoroutine(RealExtract());
        }
        else if (downloadAllUnits)
        {
            StartCoroutine(RealExtractAll());
        }
    }


    /// <summary>
    /// The first loop runs at most once because of yield break: while chapters remain queued, it
    /// starts the next download and ends, and this coroutine is entered again after that request
    /// returns. The queued chapters are extracted only once the download queue is empty.
    /// </summary>
    private IEnumerator RealExtract()
    {
        while (chapterForDownload.Count > 0)
        {
            UpdateScriptablesFromPlayerPrefs();
            // Hiding the popup before DownloadUnitFiles shows it again re-fires its OnDisable and
            // OnEnable handlers for the next file.
            downloadPopUp.SetActive(false);
            DownloadUnitFiles();
            yield break;
        }

        while (chapterForExtraction.Count > 0)
        {
            yield return lzip.decompress_File(Application.persistentDataPath + "/Unit" +
                                              MainMenuManager.CurrentUnit +
                                              "Chapter_" + chapterForExtraction[0] + ".zip",
                Application.persistentDataPath + "/VR/Units/Unit_" +
                MainMenuManager.CurrentUnit);

            // pathToSave is rebuilt for each chapter, so the delete below removes the archive just
            // extracted rather than the one downloaded last.
            pathToSave = Path.Combine(Application.persistentDataPath,
                Path.GetFileName("Unit" + MainMenuManager.CurrentUnit + "Chapter_" + chapterForExtraction[0] +
                                 ".zip"));
            File.Delete(pathToSave);
            PlayerPrefsX.SetBool(
                "Unit" + MainMenuManager.CurrentUnit + "Chapter_" + chapterForExtraction[0],
                true);
            chapterForExtraction.RemoveAt(0);
        }

        downloadPopUp.SetActive(false);
        // The unit flag is set without re-checking chapter flags, since chapters not queued were
        // already marked and every queued one is now extracted.
        PlayerPrefsX.SetBool("Unit" + MainMenuManager.CurrentUnit, true);
        UpdateScriptablesFromPlayerPrefs();
    }


    /// <summary>
    /// Uses the same two-phase scheme as RealExtract, but for unitsForDownload[0]; the archives
    /// unpack into VR/Units itself rather than a Unit_ folder.
    /// </summary>
    private IEnumerator RealExtractAll()
    {
        while (chapterForDownload.Count > 0)
        {
            UpdateScriptablesFromPlayerPrefs();
            downloadPopUp.SetActive(false);
            DownloadAllUnitFiles();
            yield break;
        }

        while (chapterForExtraction.Count > 0)
        {
            yield return lzip.decompress_File(Application.persistentDataPath + "/Unit" +
                                              unitsForDownload[0] +
                                              "Chapter_" + chapterForExtraction[0] + ".zip",
                Application.persistentDataPath + "/VR/Units/");

            pathToSave = Path.Combine(Application.persistentDataPath,
                Path.GetFileName("Unit" + unitsForDownload[0] + "Chapter_" + chapterForExtraction[0] + ".zip"));
            File.Delete(pathToSave);
            PlayerPrefsX.SetBool(
                "Unit" + unitsForDownload[0] + "Chapter_" + chapterForExtraction[0],
                true);
            UpdateScriptablesFromPlayerPrefs();
            chapterForExtraction.RemoveAt(0);
        }

        downloadPopUp.SetActive(false);
        PlayerPrefsX.SetBool("Unit" + unitsForDownload[0], true);
        UpdateScriptablesFromPlayerPrefs();
        // Removing the finished unit and refilling the chapter queue for the next one restarts the
        // download chain; when no units remain, the chain stops.
        unitsForDownload.RemoveAt(0);
        if (unitsForDownload.Count > 0)
        {
            print("extraction unitsForDonwload.COunt" + unitsForDownload.Count);
            FillTheAllChapterList();
            DownloadAllUnitFiles();
        }
        else
        {
            UpdateScriptablesFromPlayerPrefs();
            print("all units now are down");
        }
    }
}
