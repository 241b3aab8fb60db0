/*
 * Operation that prints an order's form on a printer: it adds the form to the base data and
 * creates a PrintingTarget with the operation's silent flag and callbacks.
 */
using ReadyShipper.Model;
using ReadyShipper.Printing.Targets;

namespace ReadyShipper.Printing.Operations
{
    public class PrintingOperation : GeneralOperation
    {
        public PrintingForm PrintingForm { get; private set; }
        
        public PrintingOperation(Order order, long? batchId, bool silent, PrintingForm printingForm) : base(order, batchId, silent)
        {
            PrintingForm = printingForm;
        }

        public override GeneralTarget CreatePrintingTarget()
        {
            return new PrintingTarget(PrintingForm, Silent)
                .WithOperationCallbacks(this);
        }

        public override string GetName() => "Print Label";
    }
}
