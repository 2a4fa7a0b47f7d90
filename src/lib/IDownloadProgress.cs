/*
 * Implementers receive a DownloadProgressEvent through this one handler method.
 */
namespace lib
{
    public interface IDownloadProgress
    {
        void OnDownloadProgress(DownloadProgressEvent e);
    }
}
