using ReadyShipper.ReadyCloud.Orders;

namespace ReadyShipper.ViewModels.Folders.Reports
{
    /// <summary>
    /// The orders placed after a given moment, the point the last recent report stopped at. Used
    /// only as a source of filter values.
    /// </summary>
    public class RecentOrdersFolderViewModel : ReadyCloudOrderFolder
    {
        public RecentOrdersFolderViewModel() : base("Recent Orders")
        {
        }

        /// <summary>
        /// The ordered-at value as ReadyCloud wrote it; null or blank puts no lower bound.
        /// </summary>
        public string LastOrderedAtString
        {
            get => Filter.RC.Filters.TryGetValue("ordered_at__gt", out var value) ? value : null;
            set
            {
                Filter.RC.Put("ordered_at__gt", string.IsNullOrWhiteSpace(value) ? null : value);
                Filter.RC.ApplyChanges();
            }
        }
    }
}
