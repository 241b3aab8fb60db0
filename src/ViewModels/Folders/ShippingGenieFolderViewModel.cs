using ReadyShipper.ReadyCloud.Orders;

namespace ReadyShipper.ViewModels.Folders
{
    /// <summary>
    /// Orders not shipped yet that the shipping genie found ready to ship.
    /// </summary>
    public class ShippingGenieFolderViewModel : ReadyCloudOrderFolder
    {
        public ShippingGenieFolderViewModel() : base("Shipping Genie")
        {
            Filter.RC.Put("shipped", "false").Put("genie_ready", "true").ApplyChanges();
        }
    }
}
