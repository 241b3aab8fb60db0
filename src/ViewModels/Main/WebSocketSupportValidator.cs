/*
 * Checks whether web-socket order updates actually arrive. When the buffer requests an update for
 * a dirty order, and no check is running or has run in the last 10 minutes, it records that
 * order's id and waits 60 seconds. If no matching updated notification came in, Failed fires with
 * a suggested 5000 ms sync frequency. If one arrives after an earlier failure, Verified fires with
 * 60000 ms. Initialize must be called to hook up the buffer event and the notification observer.
 */
using System;
using System.Threading.Tasks;
using com.nortetor.cordage.notificationcenter;
using com.nortetor.cordage.orders.notification;
using com.nortetor.cordage.readycloud.websocket.events;
using com.nortetor.cordage.util;
using com.nortetor.cordage.utils;
using ReadyShipper.Model.Buffers;

namespace ReadyShipper.ViewModels.Main
{
    public class WebSocketSupportValidator
    {
        /// <summary>
        /// The delegate is used to notify about WS status.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="recommendedSyncFrequency">Recommended sync frequency in milliseconds.</param>
        public delegate void FailedEventHandler(WebSocketSupportValidator sender, uint recommendedSyncFrequency);
        
        /// <summary>
        /// The delegate is used to notify about WS status.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="recommendedSyncFrequency">Recommended sync frequency in milliseconds.</param>
        public delegate void VerifiedEventHandler(WebSocketSupportValidator sender, uint recommendedSyncFrequency);

        /// <summary>
        /// Wait before judging a check, in milliseconds.
        /// </summary>
        private const int VALIDATION_DEADLINE = 60000;
        private const int SYNCHRONIZATION_FREQUENCY_DEFAULT = 1;
        private const int SYNCHRONIZATION_FREQUENCY_WITH_ACTIVE_WEB_SOCKETS = 12;
        /// <summary>
        /// Minimum minutes between the end of one check and the start of the next.
        /// </summary>
        private const int VALIDATION_INTERNAL_MIN = 10;
        private readonly object _webSocketValidationLocker = new object();

        private long _webSocketOrderId;
        private bool _webSocketValidationInProgress;
        private bool _webSocketUpdatedEventReceived;
        /// <summary>
        /// Result of the last check; events fire only when this state flips, not on every check.
        /// </summary>
        private bool _isWebSocketBroken;
        private DateTime? _lastValidationAt;

        public event FailedEventHandler Failed;
        public event VerifiedEventHandler Verified;

        public void Initialize(OrderBuffer buffer)
        {
            buffer.UpdateRequested += Buffer_UpdateRequested;
            // Registers UpdatedEventHandler by its name for web-socket order-updated
            // notifications.
            NotificationCenter.defaultCenter().addObserver(this, nameof(UpdatedEventHandler),
                OrderNotifications.WebSocketReceivedOrderUpdatedEvent, null);
        }

        private void Buffer_UpdateRequested(Model.Order order)
        {
            // A lock-free early exit; the same test is repeated under the lock so two callers
            // cannot both start a check.
            if (_webSocketValidationInProgress ||
                _lastValidationAt != null && (DateTime.Now - _lastValidationAt.Value).TotalMinutes < VALIDATION_INTERNAL_MIN)
                return;

            // Only orders marked dirty start a check; a missing underlying order counts as not
            // dirty.
            if (order.CordageOrder?.isOrderDirty() != true)
                return;

            lock (_webSocketValidationLocker)
            {
                if (_webSocketValidationInProgress ||
                _lastValidationAt != null && (DateTime.Now - _lastValidationAt.Value).TotalMinutes < VALIDATION_INTERNAL_MIN)
                    return;

                _webSocketValidationInProgress = true;
                // The flag is cleared before the new window, so a notification from an earlier
                // check doesn't count.
                _webSocketUpdatedEventReceived = false;
                _webSocketOrderId = order.ReadyCloudId;


                // The wait runs on a background task, so the lock is released immediately rather
                // than held for 60 seconds.
                Task.Factory.StartNew(async () =>
                {
                    await Task.Delay(VALIDATION_DEADLINE);
                    ValidateWebSocket();
                });
            }
        }

        private void ValidateWebSocket()
        {
            // Not received while healthy marks the socket broken and fires Failed. Received while
            // broken marks it healthy and fires Verified. The other two cases fire nothing.
            if (!_webSocketUpdatedEventReceived && !_isWebSocketBroken)
            {
                _isWebSocketBroken = true;
                Failed?.Invoke(this, 5000);
            }
            else if (_webSocketUpdatedEventReceived && _isWebSocketBroken)
            {
                _isWebSocketBroken = false;
                Verified?.Invoke(this, 60000);
            }

            // The timestamp is set whatever the outcome, so the next check starts at least 10
            // minutes after this one ends.
            _lastValidationAt = DateTime.Now;
            _webSocketValidationInProgress = false;
        }

        [CallbackTarget]
        public void UpdatedEventHandler(Notification notification)
        {
            try
            {
                var data = (OrderUpdatedEventData)notification.getObject();
                // Notifications outside a check window, or for a different order, are ignored.
                if (!_webSocketValidationInProgress || data.getId() != _webSocketOrderId)
                    return;

                _webSocketUpdatedEventReceived = true;
            }
            catch (Exception exp)
            {
                // Any error, including a failed cast of the payload, is logged and swallowed so
                // the notification sender is unaffected.
                exp.Log();
            }
        }
    }
}
