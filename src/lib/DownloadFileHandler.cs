using System.IO;
using UnityEngine.Networking;

namespace lib
{
    /// <summary>
    /// Writes a download straight to a file, appending to what is there so that a ranged request
    /// resumes a partial file.
    /// </summary>
    public class DownloadFileHandler : DownloadHandlerScript
    {
        FileStream fileStream;

        public DownloadFileHandler(string path, int bufferSize, FileShare fileShare) : base(new byte[bufferSize])
        {
            fileStream = new FileStream(path, FileMode.Append, FileAccess.Write, fileShare, bufferSize);
        }

        protected override bool ReceiveData(byte[] data, int dataLength)
        {
            fileStream.Write(data, 0, dataLength);
            return true;
        }

        protected override void CompleteContent()
        {
            fileStream.Close();
        }

        public override void Dispose()
        {
            fileStream.Close();
        }
    }
}
