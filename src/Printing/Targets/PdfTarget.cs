/*
 * A PrintingTarget for export that is always silent and carries the output file name.
 */
namespace ReadyShipper.Printing.Targets
{
    public class PdfTarget : PrintingTarget
    {
        public string FileName { get; }
        
        public PdfTarget(PrintingForm printingForm, string fileName) : base(printingForm, true)
        {
            FileName = fileName;
        }
    }
}
