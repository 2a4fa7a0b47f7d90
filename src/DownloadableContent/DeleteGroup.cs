using System.IO;
using lib;

namespace DownloadableContent
{
    /// <summary>
    /// The files on a delete button: DownloadManager_ points them at the selected chapter or unit, and
    /// deleteFiles removes what their download left, the unpacked folder, the archive and the saved
    /// state.
    /// </summary>
    public class DeleteGroup : DownloadFileManager
    {
        public void deleteFiles()
        {
            foreach (DLC dlc in files)
            {
                string folder = downloadPath + (MainSettings.Instance.IsVR ? "/VR/Units/" : "/") +
                                Path.GetFileNameWithoutExtension(dlc.fileName);
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }

                File.Delete(downloadPath + "/" + dlc.fileName);
                SaveLoadManager.Instance.DeleteDLC(dlc.fileName);
            }
        }
    }
}
