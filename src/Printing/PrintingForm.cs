using com.nortetor.cordage.printing;

namespace ReadyShipper.Printing
{
    /// <summary>
    /// A label or report template found in the Forms folder, with the page it prints on. Width and
    /// height are in inches and stay null when the template does not set them.
    /// </summary>
    public class PrintingForm
    {
        public string Name { get; set; }
        public string Path { get; set; }
        public JinjaHtmlForm.PageType Type { get; set; }
        public float? Width { get; set; }
        public float? Height { get; set; }
        public JinjaHtmlForm.PageOrientation Orientation { get; set; }
        public bool IsIMb { get; set; }
    }
}
