using ReadyShipper.Cordage.Settings;
using ReadyShipper.ReadyCloud.Orders;

namespace ReadyShipper.ViewModels.Folders
{
    /// <summary>
    /// Orders not shipped yet, narrowed by the inbox options of the settings (billing and shipping
    /// statuses, FBA, returns, merged child orders).
    /// </summary>
    public class InboxFolderViewModel : ReadyCloudOrderFolder
    {
        public InboxFolderViewModel() : base("Inbox")
        {
            Filter.RC.Put("shipped", "false");
            ReloadFilter();
        }

        /// <summary>
        /// Reads the inbox options again; the folder reloads only when one of them changed.
        /// </summary>
        public void ReloadFilter()
        {
            var settings = Settings7.Instance;
            Filter.RC.Put("billing_status__in", Join(settings.InboxFolderBillingStatuses))
                .Put("shipping_status__in", Join(settings.InboxFolderShippingStatuses))
                .Put("show_fba", settings.InboxFolderShowFba ? "true" : null)
                .Put("show_returns", settings.InboxFolderShowReturns ? "true" : null)
                .Put("show_child_merged", settings.InboxFolderShowChildMergedOrders ? "true" : null);
            Filter.RC.ApplyChanges();
        }

        private static string Join(System.Collections.Generic.List<string> values)
        {
            return values == null || values.Count == 0 ? null : string.Join(",", values);
        }
    }
}
