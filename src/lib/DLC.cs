using System.IO;

namespace lib
{
    /// <summary>
    /// One downloadable file: where it comes from, which unit and chapter it holds, and how far it has
    /// come. Saved under its file name, as the downloader loads, saves and deletes it.
    /// </summary>
    [System.Serializable]
    public class DLC
    {
        public string URL;
        public string name;
        public string id;
        public int unit;
        public int chapter;
        public bool isDownloaded;
        public bool isUpdated;
        public string remoteETag;
        public long remoteFileSize;
        public long localFileSize;

        /// <summary>
        /// The file part of the URL, e.g. "Unit0Chapter_2.zip".
        /// </summary>
        public string fileName
        {
            get { return Path.GetFileName(URL); }
        }
    }
}
