/*
 * Specializes the row loop to lightweight folder items whose action receives the item id, so
 * duplicates are detected by id. An item counts as valid only when it is present, not dirty and
 * not locked, which excludes rows locked as skipped; a missing item yields id -1 for the failed
 * action.
 */
using ReadyShipper.Controllers;
using ReadyShipper.Model.Folders;
using ReadyShipper.DorsaLor;
using System.Threading;
using System.Threading.Tasks;

namespace ReadyShipper.Builders
{
    public class ForEachItemBuilder : ForEachBuilder<CompactFolderItem, long>
    {
        public ForEachItemBuilder(OrdersTableController controller, SynchronizationController syncController, CompactOrderFolder folder) : base(controller, syncController, folder)
        {
        }

        protected override async Task<CompactFolderItem> Load(int index, CancellationTokenSource cancelSource)
        {
            return await Controller.GetFolderItemByIndexAsync(Folder, index, DorsaLorApi.MaximumRetries, cancelSource);
        }

        protected override bool IsValid(int index, CompactFolderItem value)
        {
            return value != null && !value.IsDirty && !value.IsLocked;
        }

        protected override long ToResult(CompactFolderItem value)
        {
            return (value?.Id).GetValueOrDefault(-1);
        }
    }
}
