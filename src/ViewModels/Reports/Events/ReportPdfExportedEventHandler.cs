/*
 * Delegate passing the report and the path its PDF was exported to.
 */
namespace ReadyShipper.ViewModels.Reports.Events
{
    public delegate void ReportPdfExportedEventHandler(ReportViewModel report, string outputPath);
}
