using ReadyShipper.ReadyCloud.Orders;

namespace ReadyShipper.ViewModels.Folders.Reports
{
    /// <summary>
    /// The orders of a pick report: the orders not shipped yet.
    /// </summary>
    public class PickReportFolderViewModel : ReadyCloudOrderFolder
    {
        public PickReportFolderViewModel() : base("Pick Report")
        {
            Filter.RC.Put("shipped", "false").ApplyChanges();
        }
    }
}
