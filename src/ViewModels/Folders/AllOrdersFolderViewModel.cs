using ReadyShipper.ReadyCloud.Orders;

namespace ReadyShipper.ViewModels.Folders
{
    /// <summary>
    /// Every order of the organization, shipped or not.
    /// </summary>
    public class AllOrdersFolderViewModel : ReadyCloudOrderFolder
    {
        public AllOrdersFolderViewModel() : base("All Orders")
        {
        }
    }
}
