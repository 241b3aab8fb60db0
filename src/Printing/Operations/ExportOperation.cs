/*
 * Operation that exports an order's form to a file. It always runs silently with no batch id, and
 * its target is a PdfTarget for the form and file name.
 */
using ReadyShipper.Model;
using ReadyShipper.Printing.Targets;

namespace ReadyShipper.Printing.Operations
{
    public class ExportOperation : PrintingOperation
    {
        public string FileName { get; }
        
        public ExportOperation(Order order, string fileName, PrintingForm printingForm) : base(order, null, true, printingForm)
        {
            FileName = fileName;
        }

        public override GeneralTarget CreatePrintingTarget()
        {
            // The operation's callbacks are not copied here, so this target's callbacks stay null.
            return new PdfTarget(PrintingForm, FileName);
        }

        public override string GetName() => "Export Label";

        public override string GetDescription()
        {
            return $"{GetName()} for order {Order.OrderNumber} to {FileName}";
        }
    }
}
