/*
 * Operation whose target is a DirectSendTarget with the operation's silent flag and callbacks. It
 * reads the callbacks at the moment CreatePrintingTarget runs, so they must be set before then.
 */
using ReadyShipper.Model;
using ReadyShipper.Printing.Targets;
using ReadyShipper.Utils.Extensions;
using System;
using DateTimeExtensions = ReadyShipper.Utils.Extensions.DateTimeExtensions;

namespace ReadyShipper.Printing.Operations
{
    public class DirectSendOperation : GeneralOperation
    {
        public DirectSendOperation(Order order, long? batchId, bool silent) : base(order, batchId, silent)
        {
        }
        
        public override GeneralTarget CreatePrintingTarget()
        {
            return new DirectSendTarget(Silent)
                .WithSuccessCallback(SuccessCallback)
                .WithFailureCallback(FailureCallback)
                .WithCancelCallback(CancelCallback);
        }

        public override string GetName() => "Print ZPL Label";

        /// <summary>
        /// Joins the order number and the current local time, giving Label (1001) followed by the
        /// sortable timestamp.
        /// </summary>
        public string GenerateDocumentName()
        {
            return $"Label ({Order.OrderNumber}) {DateTime.Now.ToSortableDateTimeString()}";
        }
    }
}
