/*
 * Delegate that passes the ReportViewModel the event concerns.
 */
namespace ReadyShipper.ViewModels.Reports.Events
{
    public delegate void ReportEventHandler(ReportViewModel report);
}
