// Stand-in for the shipping engine (com.nortetor.*): names of the order notifications posted through NotificationCenter.
namespace com.nortetor.cordage.orders.notification
{
    public class OrderNotifications
    {
        /// <summary>Posted with an OrderUpdatedEventData when the cloud's web socket reports an order update.</summary>
        public const string WebSocketReceivedOrderUpdatedEvent = "WebSocketReceivedOrderUpdatedEvent";

        /// <summary>Posted with the new order when an order is created.</summary>
        public const string NewOrderCreatedNotification = "NewOrderCreatedNotification";
    }
}
