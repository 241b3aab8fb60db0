/*
 * Shaped like PdfTarget but a separate type, so GeckoHtmlPrinter selects preview settings for it.
 */
namespace ReadyShipper.Printing.Targets
{
    public class PreviewTarget : PrintingTarget
    {
        public string FileName { get; }
        
        public PreviewTarget(PrintingForm printingForm, string fileName) : base(printingForm, true)
        {
            FileName = fileName;
        }
    }
}
