/*
 * Reacts to a payment-required event by choosing a message, a button caption and a web address
 * from the event's request type. It then asks the user through a confirmation dialog and opens the
 * address only when they accept. The dialog runs through the synchronization context captured at
 * construction, so it appears on the creating thread when that thread had one.
 */
using System.Diagnostics;
using System.Xml.Linq;
using com.nortetor.cordage.core.@event;
using com.nortetor.cordage.core.msg.core;
using ReadyShipper.Utils.UI;
using ReadyShipper.Windows.Dialogs.Confirmation;
using System.Windows;
using ReadyShipper.Model.Buffers;
using System.Threading;

namespace ReadyShipper.Utils.Event
{
    public class PaymentRequiredListener : PaymentRequiredErrorEvent.Handler
    {
        private readonly SynchronizationContext _uiContext;

        public PaymentRequiredListener()
        {
            // Read once at construction. It is null when the listener is built on a thread without
            // a context, and the dialog is then shown on whichever thread calls handle.
            _uiContext = SynchronizationContext.Current;
        }

        public void handle(PaymentRequiredErrorEvent paymentEvent)
        {
            var message = $"Keep enjoying all the benefits of ReadyShipper X by activating your subscription today.";
            var okButtonText = "Activate";
            var url = "https://www.billing-portal.example/payments/";

            // Wallet and insurance requests overwrite the defaults set above; every other request
            // type keeps the subscription message.
            if (paymentEvent.getRequestType() == RequestType.WalletTransaction)
            {
                message = $"Insufficient DorsaLor wallet balance.";
                okButtonText = "Refill";
                url = "https://www.billing-portal.example/payments/wallet/";
            }
            else if (paymentEvent.getRequestType() == RequestType.Insurance)
            {
                var orderId = paymentEvent.getOrderId()?.longValue();
                string orderNumber = "N/A";
                if (orderId != null)
                {
                    // Without an order id the text stays N/A. If no buffered order matches the id,
                    // the null-conditional yields null for the number.
                    orderNumber = OrderBuffer.Instance.GetOrderById(orderId.Value)?.OrderNumber;
                }
                message = $"Shipping insurance was not applied to order '{orderNumber}'. Add funds to your DorsaLor Wallet to insure your shipments.";
                okButtonText = "Refill";
                url = "https://www.billing-portal.example/payments/wallet/";
            }

            // Send blocks handle until the dialog closes. Cancel, or closing the dialog with a
            // result other than true, skips opening the address.
            _uiContext.SendIfContextExists(x => 
            {
                var wnd = new ConfirmationDialog(message, "Payment required", null, okButtonText, "Cancel");
                if (wnd.ShowDialog() != true)
                {
                    return;
                }
                Process.Start(url);
            });
        }
    }
}
