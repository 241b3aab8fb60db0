/*
 * Operation that previews a form into a file. It always runs silently with no batch id, its target
 * is a PreviewTarget with the operation's callbacks, and its description names the form and its
 * path instead of the order.
 */
using ReadyShipper.Model;
using ReadyShipper.Printing.Targets;

namespace ReadyShipper.Printing.Operations
{
    public class PreviewOperation : PrintingOperation
    {
        public string FileName { get; }
        
        public PreviewOperation(Order order, string fileName, PrintingForm printingForm) : base(order, null, true, printingForm)
        {
            FileName = fileName;
        }

        public override GeneralTarget CreatePrintingTarget()
        {
            return new PreviewTarget(PrintingForm, FileName)
                .WithOperationCallbacks(this);
        }

        public override string GetName() => "Preview Form";

        public override string GetDescription()
        {
            return $"{GetName()} : {PrintingForm.Name} ({PrintingForm.Path})";
        }
    }
}
