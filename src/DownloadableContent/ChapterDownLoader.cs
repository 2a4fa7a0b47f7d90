using System;
using lib;

namespace DownloadableContent
{
    /// <summary>
    /// The downloader on a download button: DownloadManager_ points its files at the selected chapter
    /// or unit, and the button's startDownload fetches, unpacks and flags them. Its download shows in
    /// DownloadManager_'s popup, which names each file's unit and tour and closes after the last
    /// file; a failed connection check shows the no-internet popup.
    /// </summary>
    public class ChapterDownLoader : DownloadFileManager, IDownloadStart, IDownloadProgress, IDownloadComplete, IConnectionFailed
    {
        public void OnDownloadStart(DownloadStartEvent e)
        {
            DownloadManager_.MyVars.currentUnitFile = currentDLC.unit;
            DownloadManager_.MyVars.currentChapterFile = currentDLC.chapter;
            // Hiding first runs the popup's OnEnable again, so its labels name each file in turn.
            DownloadManager_.MyVars.downloadPopUp.SetActive(false);
            DownloadManager_.MyVars.downloadPopUp.SetActive(true);
        }

        public void OnDownloadProgress(DownloadProgressEvent e)
        {
            DownloadPopPupManager popup = DownloadManager_.MyVars.downloadPopUp.GetComponent<DownloadPopPupManager>();
            popup.myProgress.value = e.progress;
            popup.percecntText.text = Math.Round(e.progress * 100) + "%";
        }

        public void OnDownloadComplete(DownloadCompleteEvent e)
        {
            if (currentDLC == files[files.Count - 1])
            {
                DownloadManager_.MyVars.downloadPopUp.SetActive(false);
            }
        }

        public void OnConnectionFailed(ConnectionFailedEvent e)
        {
            DownloadManager_.MyVars.noInternetPopUp.SetActive(true);
        }
    }
}
