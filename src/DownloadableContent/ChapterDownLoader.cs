using lib;

namespace DownloadableContent
{
    /// <summary>
    /// The downloader on a download button: DownloadManager_ points its files at the selected chapter
    /// or unit, and the button's startDownload fetches, unpacks and flags them.
    /// </summary>
    public class ChapterDownLoader : DownloadFileManager
    {
    }
}
