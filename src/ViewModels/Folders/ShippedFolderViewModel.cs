/*
 * Lists only orders that ReadyCloud marks as shipped, using one filter value applied when the
 * folder is built.
 */
using ReadyShipper.ReadyCloud.Orders;

namespace ReadyShipper.ViewModels.Folders
{
    /// <summary>
    /// Orders already shipped.
    /// </summary>
    public class ShippedFolderViewModel : ReadyCloudOrderFolder
    {
        public ShippedFolderViewModel() : base("Shipped")
        {
            Filter.RC.Put("shipped", "true").ApplyChanges();
        }
    }
}
