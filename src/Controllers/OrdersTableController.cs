/*
 * Fits the generic compact-table loading to orders. The base class chooses which single order or
 * which page of orders it needs, and the two overrides here hand each request unchanged to the
 * shared order controller instance. Retry counts and the cancellation source pass straight
 * through.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using com.nortetor.cordage.readycloud.responses;
using ReadyShipper.Model;
using ReadyShipper.Model.Folders;
using ReadyShipper.ReadyCloud;

namespace ReadyShipper.Controllers
{
    /// <summary>
    /// Fills order folders page by page through the order controller.
    /// </summary>
    public class OrdersTableController : CompactTableController<Order>
    {
        /// <summary>
        /// Index lookup inside a folder is left entirely to the base class; this method only fixes
        /// the entity type to Order.
        /// </summary>
        public Task<Order> GetOrderByIndexAsync(ICompactFolder<Order> folder, int index, byte retries, CancellationTokenSource cancelSource)
        {
            return GetEntityByIndexAsync(folder, index, retries, cancelSource);
        }

        protected override async Task<Order> GetEntityAsync(long id, byte retries, CancellationTokenSource cancelSource)
        {
            return await OrderController.Instance.GetAsync(id, retries, cancelSource);
        }

        protected override async Task<ReadyCloudPage> DownloadEntityPageAsync(int pageNum, int limit,
            IReadOnlyDictionary<string, string> filters, string orderBy, bool fullContent, byte retries, CancellationTokenSource cancelSource)
        {
            return await OrderController.Instance.DownloadPageAsync(pageNum, limit, filters, orderBy, fullContent, retries, cancelSource);
        }
    }
}
