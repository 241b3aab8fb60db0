/*
 * Base for print operations: it holds the order, an optional batch id, the silent flag and three
 * callbacks, and leaves target creation and naming to subclasses.
 */
using System;
using ReadyShipper.Model;
using ReadyShipper.Printing.Targets;

namespace ReadyShipper.Printing.Operations
{
    public abstract class GeneralOperation
    {
        public Order Order { get; }
        public long? BatchId { get; }
        public bool Silent { get; }
        
        public Action SuccessCallback { get; private set; }
        public Action FailureCallback { get; private set; }
        public Action CancelCallback { get; private set; }
        
        /// <summary>
        /// An order whose ReadyCloudId is 0 counts as a sample order.
        /// </summary>
        public bool IsSampleOrder => Order.ReadyCloudId == 0L;

        protected GeneralOperation(Order order, long? batchId, bool silent)
        {
            Order = order;
            BatchId = batchId;
            Silent = silent;
        }
        
        /// <summary>
        /// Built from the subclass name, for example Print Label for order: 1001.
        /// </summary>
        public virtual string GetDescription() => $"{GetName()} for order: {Order.OrderNumber}";

        /// <summary>
        /// Each With method stores one callback and returns this same instance, typed as
        /// GeneralOperation, so calls can be chained.
        /// </summary>
        public GeneralOperation WithSuccessCallback(Action successCallback)
        {
            SuccessCallback = successCallback;
            return this;
        }
        
        public GeneralOperation WithFailureCallback(Action failureCallback)
        {
            FailureCallback = failureCallback;
            return this;
        }
        
        public GeneralOperation WithCancelCallback(Action cancelCallback)
        {
            CancelCallback = cancelCallback;
            return this;
        }

        /// <summary>
        /// Subclasses that copy the callbacks read them during this call, so a callback set
        /// afterwards does not reach that target.
        /// </summary>
        public abstract GeneralTarget CreatePrintingTarget();
        public abstract string GetName();
    }
}
