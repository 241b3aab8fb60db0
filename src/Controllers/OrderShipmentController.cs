/*
 * Ships orders one at a time and reports each step through events. Ship and ShipAsync look up an
 * order by id and run PerformOrderShipping between ShipmentsStarted and ShipmentsCompleted.
 * PerformOrderShipping validates the order, ships it through ShipOrder, marks it shipped and
 * raises Shipped, and turns any exception into a ShipmentFailed message. Every event except the
 * on-hold query is raised through the synchronization context captured at construction.
 */
using com.nortetor.cordage.shipping;
using ReadyShipper.Constants;
using ReadyShipper.Cordage;
using ReadyShipper.Enumerators;
using ReadyShipper.Model;
using ReadyShipper.Model.Buffers;
using ReadyShipper.Utils.UI;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ReadyShipper.Controllers {
    public class OrderShipmentController {

        public event ShipmentsStartedEventHandler ShipmentsStarted;
        public event ShippingEventHandler Shipping;
        public event ShippedEventHandler Shipped;
        public event ShippingFailedEventHandler ShipmentFailed;
        public event ShippingOnHoldValidatingEventHandler ShippingOnHoldValidating;
        public event ShipmentsCompletedEventHandler ShipmentsCompleted;

        public delegate void ShipmentsStartedEventHandler(OrderShipmentController sender);
        public delegate void ShippingEventHandler(OrderShipmentController sender, Order order);
        public delegate void ShippedEventHandler(OrderShipmentController sender, Order order);
        public delegate void ShippingFailedEventHandler(OrderShipmentController sender, string reason);
        /// <summary>
        /// A subscriber approves an on-hold order by setting isAllowed. With several subscribers,
        /// each writes the same variable, so the last one's value decides.
        /// </summary>
        public delegate void ShippingOnHoldValidatingEventHandler(OrderShipmentController sender, Order order, out bool isAllowed);
        public delegate void ShipmentsCompletedEventHandler(OrderShipmentController sender);

        private readonly System.Threading.SynchronizationContext _uiContext;

        public OrderShipmentController() {
            // The context current on the constructing thread is the one events are later sent
            // through.
            _uiContext = System.Threading.SynchronizationContext.Current;
        }

        protected void RaiseShippingEvent(Order order) {
            _uiContext.SendIfContextExists(x => {
                Shipping?.Invoke(this, order);
            });
        }

        protected void RaiseShippedEvent(Order order) {
            _uiContext.SendIfContextExists(x => {
                Shipped?.Invoke(this, order);
            });
        }

        protected void RaiseShipmentFailedEvent(string reason) {
            _uiContext.SendIfContextExists(x => {
                ShipmentFailed?.Invoke(this, reason);
            });
        }
        /// <summary>
        /// Asks subscribers whether an on-hold order may ship. It runs on
        /// the calling thread, and with no subscriber the answer stays false.
        /// </summary>
        protected void RaiseShippingOnHoldValidatingEvent(Order order, out bool isAllowed) {
            isAllowed = false;
            ShippingOnHoldValidating?.Invoke(this, order, out isAllowed);
        }

        public void RaiseShipmentsStartedEvent() {
            _uiContext.SendIfContextExists(x => {
                ShipmentsStarted?.Invoke(this);
            });
        }

        public void RaiseShipmentsCompletedEvent() {
            _uiContext.SendIfContextExists(x => {
                ShipmentsCompleted?.Invoke(this);
            });
        }

        /// <summary>
        /// true means the order shipped; false means it was declined without an exception.
        /// </summary>
        protected virtual bool ShipOrder(Order order) {
            return CordageShippingModules.Ship(order.CordageOrder);
        }

        /// <summary>
        /// Checks run in this order: already shipped, canceled, on hold. Each rejection raises
        /// ShipmentFailed with its reason. An on-hold order passes only when a subscriber sets
        /// isAllowed to true.
        /// </summary>
        private bool IsValidForShipment(Order order) {
            if (order.Shipped) {
                RaiseShipmentFailedEvent(
                    $"Order {order.OrderNumber} already shipped via {order.ShipVia}. Skipped.");
                return false;
            }
            if (order.IsCanceled) {
                RaiseShipmentFailedEvent($"Order {order.OrderNumber} has been canceled. Skipped.");
                return false;
            }

            // The cast throws if OnHold is null, and PerformOrderShipping then reports that as a
            // failed shipment.
            if (!(bool)order.OnHold) return true;
            RaiseShippingOnHoldValidatingEvent(order, out var isAllowed);
            if (isAllowed) {
                return true;
            }

            RaiseShipmentFailedEvent($"Order {order.OrderNumber} has been put On Hold. Skipped.");
            return false;
        }

        /// <summary>
        /// Shipping failures never leave this method: every exception is logged and turned into a
        /// ShipmentFailed message, with ServerErrorException getting a carrier-specific text.
        /// Shipping is raised before the carrier call, and Shipped is raised after the local order
        /// is updated.
        /// </summary>
        public void PerformOrderShipping(Order order) {
            try {
                if (!IsValidForShipment(order)) {
                    return;
                }

                RaiseShippingEvent(order);

                if (!ShipOrder(order)) {
                    RaiseShipmentFailedEvent($"Order {order.OrderNumber} was not shipped.");
                    return;
                }

                // The local order is changed only after a successful ship. Clearing OnHold here
                // keeps a shipped order from also showing as held.
                UpdateOrderAfterShipping(order);

                RaiseShippedEvent(order);
            } catch (Exception ex) {
                ex.Log();

                if (ex is ServerErrorException) {
                    RaiseShipmentFailedEvent(GetConsoleServerErrorMessage(order));
                } else {
                    RaiseShipmentFailedEvent($"Order {order.OrderNumber} failed to ship ({ex.Message}).");
                }
            }
        }

        public static string GetConsoleServerErrorMessage(Order order) {
            return GetConsoleServerErrorMessage(Shippers.GetShipVia(order), order.OrderNumber);
        }

        /// <summary>
        /// Unknown carriers fall through to the generic message. Some messages contain HTML links,
        /// so whatever displays them must render markup.
        /// </summary>
        public static string GetConsoleServerErrorMessage(ShipVia shipVia, string orderNumber) {
            switch (shipVia) {
                case ShipVia.PitneyBowes:
                    return $"Order {orderNumber} was not shipped. Pitney Bowes is currently experiencing technical difficulties. Click <a href=\"https://apistatus.pitneybowes.com/\">here</a> for more information.";
                case ShipVia.Endicia:
                    return $"Order {orderNumber} was not shipped. Endicia is currently experiencing technical difficulties. Click <a href=\"https://status.endicia.com/\">here</a> for more information.";
                case ShipVia.Stamps:
                    return $"Order {orderNumber} was not shipped. Stamps.com is currently experiencing technical difficulties. Click <a href=\"https://status.stamps.com/\">here</a> for more information.";
                case ShipVia.FedEx:
                    return $"Order {orderNumber} was not shipped. FedEx is currently experiencing technical difficulties. Try again later.";
                case ShipVia.FedExSmartPost:
                    return $"Order {orderNumber} was not shipped. FedEx Smartpost is currently experiencing technical difficulties. Try again later.";
                case ShipVia.MailInnovations:
                    return $"Order {orderNumber} was not shipped. Mail Innovations is currently experiencing technical difficulties. Try again later.";
                case ShipVia.UpsOnline:
                    return $"Order {orderNumber} was not shipped. UPS is currently experiencing technical difficulties. Try again later.";
                default:
                    return $"Order {orderNumber} was not shipped. Shipping API is currently experiencing technical difficulties. Try again later.";
            }
        }

        private void UpdateOrderAfterShipping(Order order) {
            order.Shipped = true;
            order.OnHold = false;
            // A null property name tells listeners that all properties may have changed, so bound
            // views refresh every value.
            order.OnPropertyChanged(null);
        }

        /// <summary>
        /// Reads the order from the local OrderBuffer cache. An unknown id returns without raising
        /// any event, and ShipmentsCompleted is raised from finally so it always follows
        /// ShipmentsStarted.
        /// </summary>
        public void Ship(long id) {
            var order = OrderBuffer.Instance.GetOrderById(id);
            if (order == null) {
                return;
            }

            RaiseShipmentsStartedEvent();
            try {
                PerformOrderShipping(order);
            } finally {
                RaiseShipmentsCompletedEvent();
            }
        }

        /// <summary>
        /// Runs on the thread pool and fetches a fresh copy of the order with the maximum retry
        /// count and no cancellation. The on-hold query is therefore raised on a pool thread, while
        /// the other events go through the captured context.
        /// </summary>
        public virtual async Task ShipAsync(long id) {
            await Task.Run(async () => {
                var order = await ReadyCloud.OrderController.Instance.GetAsync(id, ReadyCloud.ReadyCloudApi.MaximumRetries, null);
                if (order == null) {
                    return;
                }

                RaiseShipmentsStartedEvent();
                try {
                    PerformOrderShipping(order);
                } finally {
                    RaiseShipmentsCompletedEvent();
                }
            });
        }
    }
}
