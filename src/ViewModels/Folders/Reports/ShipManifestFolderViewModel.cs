using ReadyShipper.ReadyCloud.Orders;

namespace ReadyShipper.ViewModels.Folders.Reports
{
    /// <summary>
    /// The orders of a ship manifest: the orders already shipped.
    /// </summary>
    public class ShipManifestFolderViewModel : ReadyCloudOrderFolder
    {
        public ShipManifestFolderViewModel() : base("Ship Manifest")
        {
            Filter.RC.Put("shipped", "true").ApplyChanges();
        }
    }
}
