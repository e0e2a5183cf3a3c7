/*
 * Callbacks the UI site of a show control manager implements.
 */
namespace HslAppModule
{
    public interface IHslShowControlManagerSiteCli
    {
        void Notification( int state );
        void StatusChangeNotification( int state, int data );
        bool IsConnectRemoteService();
    }
}
