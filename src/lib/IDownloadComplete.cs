/*
 * Implementers receive a DownloadCompleteEvent through this one handler method.
 */
namespace lib
{
    public interface IDownloadComplete
    {
        void OnDownloadComplete(DownloadCompleteEvent e);
    }
}
