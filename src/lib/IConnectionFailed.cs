/*
 * Implementers receive a ConnectionFailedEvent through this one handler method.
 */
namespace lib
{
    public interface IConnectionFailed
    {
        void OnConnectionFailed(ConnectionFailedEvent e);
    }
}
