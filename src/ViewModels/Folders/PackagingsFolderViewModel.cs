using ReadyShipper.Model.Folders;
using ReadyShipper.ReadyCloud;

namespace ReadyShipper.ViewModels.Folders
{
    /// <summary>
    /// The packagings of the organization, as ReadyCloud lists them.
    /// </summary>
    public class PackagingsFolderViewModel : CompactPackagingFolder
    {
        public override string Title => "Packagings";

        /// <summary>
        /// Starts with the packaging table's sorting of the last session.
        /// </summary>
        public PackagingsFolderViewModel()
        {
            var sortMemberPath = NativeSettings.Instance.PackagingColumnSortMemberPath;
            if (!string.IsNullOrWhiteSpace(sortMemberPath))
            {
                Filter.RC.ApplySorting(sortMemberPath, NativeSettings.Instance.PackagingColumnSortDescendingDirection);
            }
        }
    }
}
