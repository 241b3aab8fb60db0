/*
 * Specializes the row loop to full orders, passing each order itself to the action, so duplicates
 * are detected by the order's own equality. Validity depends on whether the folder's content still
 * matches at that index. Around each action the synchronizer is told to skip the order and then to
 * track it, the second call coming even if the action throws.
 */
using ReadyShipper.Controllers;
using ReadyShipper.Model;
using ReadyShipper.Model.Folders;
using ReadyShipper.DorsaLor;
using System.Threading;
using System.Threading.Tasks;

namespace ReadyShipper.Builders
{
    public class ForEachOrderBuilder : ForEachBuilder<Order, Order>
    {
        public ForEachOrderBuilder(OrdersTableController controller, SynchronizationController syncController, CompactOrderFolder folder) : base(controller, syncController, folder)
        {
            ActionPerforming += (index, uiIndex, order) => { SyncController?.SkipOrder(order); };
            ActionPerformed += (index, uiIndex, order) => { SyncController?.TrackOrder(order); };
        }

        protected override async Task<Order> Load(int index, CancellationTokenSource cancelSource)
        {
            return await Controller.GetOrderByIndexAsync(Folder, index, DorsaLorApi.MaximumRetries, cancelSource);
        }

        protected override bool IsValid(int index, Order value)
        {
            return Folder.IsContentMatched(index);
        }

        protected override Order ToResult(Order value)
        {
            return value;
        }
    }
}
