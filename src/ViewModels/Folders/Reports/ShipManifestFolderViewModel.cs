using System;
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

        /// <summary>
        /// The range is of the ship date, not the order date.
        /// </summary>
        public override void ApplyDateRange(DateTime? start, DateTime? end)
        {
            Filter.RC.Put("shipped_at__gte", start?.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss'Z'"))
                .Put("shipped_at__lte", end?.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss'Z'"))
                .ApplyChanges();
        }
    }
}
