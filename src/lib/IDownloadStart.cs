/*
 * Implementers receive a DownloadStartEvent through this one handler method.
 */
namespace lib
{
    public interface IDownloadStart
    {
        void OnDownloadStart(DownloadStartEvent e);
    }
}
