namespace ReadyShipper.ViewModels.Dialogs.Progress
{
    /// <summary>
    /// Progress of loading the orders a report is made of.
    /// </summary>
    public class ReportOrdersLoadingViewModel : ProgressIndicationViewModel
    {
        public ReportOrdersLoadingViewModel() : base("Report", "Loading orders for the report ...")
        {
        }
    }
}
