// Stand-in for the shipping engine (com.nortetor.*): names of the cloud web socket's notifications posted through NotificationCenter.
namespace com.nortetor.cordage.readycloud.websocket.notifications
{
    public class WebSocketNotifications
    {
        /// <summary>Posted with java.lang.Boolean TRUE or FALSE to take the web socket service online or offline.</summary>
        public const string WebSocketServiceStateChangedNotification = "WebSocketServiceStateChangedNotification";
    }
}
