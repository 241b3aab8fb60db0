/*
 * Voids a single order: it checks that voiding is allowed, asks the shared shipping modules to
 * void the order, marks it unshipped and reports each step through events. Progress events are
 * sent through the SynchronizationContext captured at construction. The validation event runs on
 * the calling thread, so handlers can hand back a verdict directly. Failures of either caught kind
 * end up as a VoidingFailed message instead of an exception leaving PerformOrderVoiding. The start
 * and completion events are raised by public methods, so a caller can bracket several
 * PerformOrderVoiding calls with them.
 */
using System;
using System.Threading;
using com.nortetor.cordage.voiding;
using ReadyShipper.Cordage;
using ReadyShipper.Model;
using ReadyShipper.Utils.UI;

namespace ReadyShipper.Controllers
{
    public class OrderVoidController
    {

        public delegate void VoidsStartedEventHandler(OrderVoidController sender);

        public delegate void VoidingEventHandler(OrderVoidController sender, Order order);

        public delegate void VoidedEventHandler(OrderVoidController sender, Order order);

        public delegate void VoidingFailedEventHandler(OrderVoidController sender, string reason);

        public delegate void VoidValidatingEventHandler(OrderVoidController sender, Order order, out bool isAllowed);

        public delegate void VoidsCompletedEventHandler(OrderVoidController sender);

        private readonly SynchronizationContext _uiContext;

        public event VoidsStartedEventHandler VoidsStarted;

        public event VoidingEventHandler Voiding;

        public event VoidedEventHandler Voided;

        public event VoidingFailedEventHandler VoidingFailed;

        public event VoidValidatingEventHandler VoidValidating;

        public event VoidsCompletedEventHandler VoidsCompleted;

        public OrderVoidController()
        {
            // Captures the creating thread's context, so the controller should be built on the
            // thread whose handlers must receive the progress events.
            _uiContext = SynchronizationContext.Current;
        }

        protected void RaiseVoidingEvent(Order order)
        {
            _uiContext.SendIfContextExists(_ => { Voiding?.Invoke(this, order); });
        }

        protected void RaiseVoidedEvent(Order order)
        {
            _uiContext.SendIfContextExists(_ => { Voided?.Invoke(this, order); });
        }

        protected void RaiseVoidingFailedEvent(string reason)
        {
            _uiContext.SendIfContextExists(_ => { VoidingFailed?.Invoke(this, reason); });
        }

        protected void RaiseVoidValidatingEvent(Order order, out bool isAllowed)
        {
            // Defaults to allowed, so with no subscriber every order passes; with several
            // subscribers each writes the same out variable, so the last handler's answer wins.
            isAllowed = true;
            VoidValidating?.Invoke(this, order, out isAllowed);
        }

        public void RaiseVoidsStartedEvent()
        {
            _uiContext.SendIfContextExists(_ => { VoidsStarted?.Invoke(this); });
        }

        public void RaiseVoidsCompletedEvent()
        {
            _uiContext.SendIfContextExists(_ => { VoidsCompleted?.Invoke(this); });
        }

        /// <summary>
        /// Virtual so a subclass can replace the call to the shared shipping modules.
        /// </summary>
        protected virtual bool VoidOrder(Order order)
        {
            return CordageShippingModules.Instance.Void(order.CordageOrder);
        }

        private bool IsValidForVoiding(Order order, bool force)
        {
            // Respect force voids even for not shipped orders.
            if (!force && !order.Shipped)
            {
                RaiseVoidingFailedEvent($"Order <b>{order.OrderNumber}</b> wasn't shipped yet and can't be voided. Skipped.");
                return false;
            }

            // Even a forced void still goes through VoidValidating, so a subscriber can veto it.
            RaiseVoidValidatingEvent(order, out bool isValid);
            return isValid;
        }

        public void PerformOrderVoiding(Order order, bool force)
        {
            try
            {
                if (!IsValidForVoiding(order, force))
                {
                    return;
                }

                // Voiding fires before the library call, so listeners see the attempt even when it
                // then fails.
                RaiseVoidingEvent(order);

                // When the library reports false, the order is left as shipped.
                if (!VoidOrder(order))
                {
                    RaiseVoidingFailedEvent($"Order {order.OrderNumber} was not voided.");
                    return;
                }

                // Here would be better to do something like order.RaisePropertyChanged(() => order.Shipped);
                // but it breaks the WPF binding for some reason.
                UpdateOrderAfterVoiding(order);
                RaiseVoidedEvent(order);
            }
            catch (VoidException ex)
            {
                // The library's own exception type is reported with its getMessage text; any other
                // exception falls to the general handler below, which uses Message.
                ex.Log();
                RaiseVoidingFailedEvent($"Order {order.OrderNumber} was not voided. { ex.getMessage() }");
            }
            catch (Exception excp)
            {
                excp.Log();
                RaiseVoidingFailedEvent($"Order {order.OrderNumber} was not voided. Reason: {excp.Message}");
            }
        }

        private void UpdateOrderAfterVoiding(Order order)
        {
            // Only Shipped is reset; the order's other fields are left as they were.
            order.Shipped = false;
            // Do not pass PropertyChangedEventArgs here because RaisePropertyChanged doesn't work otherwise.
            order.OnPropertyChanged();
        }

    }
}
