using System;
using System.Collections.Generic;
using ReadyShipper.ReadyCloud.Orders;

namespace ReadyShipper.ViewModels.Folders
{
    /// <summary>
    /// Orders shipped today, for an end-of-day manifest of one carrier.
    /// </summary>
    public class DailyShippedFolderViewModel : ReadyCloudOrderFolder
    {
        public DailyShippedFolderViewModel() : base("Shipped Today")
        {
            Filter.RC.Put("shipped", "true")
                .Put("shipped_at__gte", DateTime.Today.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss'Z'"))
                .ApplyChanges();
        }

        /// <summary>
        /// Keeps only the orders shipped with one of the given ship-via values.
        /// </summary>
        public DailyShippedFolderViewModel ApplyShipVia(List<string> shipVias)
        {
            Filter.RC.Put("ship_via__in", string.Join(",", shipVias)).ApplyChanges();
            return this;
        }
    }
}
