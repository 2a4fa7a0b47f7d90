/*
 * Labels the download popup with the unit, tour and description of the file being fetched each
 * time the popup object is enabled, and resets its progress slider when it is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class DownloadPopPupManager : MonoBehaviour
{
    public Text unitText;
    public Text chapterText;
    public Text descriptionText;
    public Text percecntText;
    public Slider myProgress;

    public int totalUnitPercent;

    // Start is called before the first frame update
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    private void OnEnable()
    {
        // Invoke finds UpdateTextValues by its name string, so renaming that method stops the
        // labels from updating.
        Invoke("UpdateTextValues", 0.001f);
    }

    /// <summary>
    /// Labels are one-based, so unit 0, chapter 2 shows "Unit 1" and "Tour 3". Single-chapter mode
    /// reads the menu selection, the other modes read the file in flight, and with no mode flag set
    /// the labels keep their old text.
    /// </summary>
    public void UpdateTextValues()
    {
        if (DownloadManager_.MyVars.downloadSingleFile)
        {
            totalUnitPercent = 0;
            unitText.text = "Unit " + (1 + MainMenuManager.CurrentUnit);
            chapterText.text = "Tour " + (1 + MainMenuManager.CurrentChapter);
            descriptionText.text = MainMenuManager.MyVars.MyMenuInfos[MainMenuManager.CurrentUnit]
                .TitleTours[MainMenuManager.CurrentChapter];
        }
        else if (DownloadManager_.MyVars.downloadSingleUnit)
        {
            totalUnitPercent = 0;
            unitText.text = "Unit " + (1 + DownloadManager_.MyVars.currentUnitFile);
            chapterText.text = "Tour " + (1 + DownloadManager_.MyVars.currentChapterFile);
            descriptionText.text = MainMenuManager.MyVars.MyMenuInfos[DownloadManager_.MyVars.currentUnitFile]
                .TitleTours[DownloadManager_.MyVars.currentChapterFile];
        }
        else if (DownloadManager_.MyVars.downloadAllUnits)
        {
            totalUnitPercent = 0;
            unitText.text = "Unit " + (1 + DownloadManager_.MyVars.currentUnitFile);
            chapterText.text = "Tour " + (1 + DownloadManager_.MyVars.currentChapterFile);
            descriptionText.text = MainMenuManager.MyVars.MyMenuInfos[DownloadManager_.MyVars.currentUnitFile]
                .TitleTours[DownloadManager_.MyVars.currentChapterFile];
        }
    }

    private void OnDisable()
    {
        myProgress.value = 0;
    }
}
