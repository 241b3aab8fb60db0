using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using com.nortetor.cordage.readycloud.responses;
using ReadyShipper.Model;
using ReadyShipper.Model.Buffers;
using CordageOrder = com.nortetor.cordage.orders.Order;
using CordageOrderController = com.nortetor.cordage.readycloud.controllers.OrderController;

namespace ReadyShipper.ReadyCloud
{
    /// <summary>
    /// Loads, creates, saves and deletes orders through the engine's cloud client for the
    /// signed-in organization, and keeps the order buffer in step. Without a session nothing is
    /// requested.
    /// </summary>
    public class OrderController
    {
        public static OrderController Instance { get; } = new OrderController();

        /// <summary>
        /// The engine's cloud client for orders, which the engine is handed at start.
        /// </summary>
        public CordageOrderController CordageClient { get; } = new CordageOrderController();

        /// <summary>
        /// While set, a downloaded order does not replace the buffered copy, so the forms showing
        /// it are not refreshed under the user.
        /// </summary>
        public bool IsSuspended { get; set; }

        private OrderController()
        {
        }

        private static long OrganizationId => Session.CurrentSession.OrganizationId;

        private static string Token => Session.CurrentSession.Token;

        /// <summary>
        /// Null without a session or once cancelled. A download failure is thrown after the
        /// retries, and an order the service does not have throws NotFoundException.
        /// </summary>
        public async Task<Order> GetAsync(long id, byte retries, CancellationTokenSource cancelSource)
        {
            if (!Session.CurrentSession.IsValid)
            {
                return null;
            }

            var cordageOrder = await ReadyCloudApi.CallWithRetriesAsync(() => CordageClient.get(OrganizationId, Token, id), retries, cancelSource);
            return cordageOrder == null ? null : Buffer(cordageOrder);
        }

        /// <summary>
        /// One page of the orders matching the filters, in the given order; pageNum counts from 1.
        /// With fullContent the page brings the orders themselves, which are buffered. Null
        /// without a session or once cancelled.
        /// </summary>
        public async Task<ReadyCloudPage> DownloadPageAsync(int pageNum, int limit, IReadOnlyDictionary<string, string> filters, string orderBy,
            bool fullContent, byte retries, CancellationTokenSource cancelSource)
        {
            if (!Session.CurrentSession.IsValid)
            {
                return null;
            }

            var javaFilters = filters.ToJavaHashMap();
            var page = await ReadyCloudApi.CallWithRetriesAsync(
                () => CordageClient.getPage(OrganizationId, Token, pageNum, limit, javaFilters, orderBy, fullContent), retries, cancelSource);

            if (fullContent)
            {
                page?.getResults().ToNativeList<CordageOrder>().ForEach(order => Buffer(order));
            }

            return page;
        }

        /// <summary>
        /// Stores a new order in the service and buffers what the service returns. Null without a
        /// session, when a duplicate is skipped, or when the service refuses it.
        /// </summary>
        public Order Create(CordageOrder order, bool skipDuplicates = false)
        {
            if (!Session.CurrentSession.IsValid)
            {
                return null;
            }

            try
            {
                var created = CordageClient.create(OrganizationId, Token, order, skipDuplicates);
                return created == null ? null : OrderBuffer.Instance.Rebuffer(created);
            }
            catch (Exception ex)
            {
                ex.Log($"Failed to create order {order.getDisplayName()}.");
                return null;
            }
        }

        /// <summary>
        /// Has the service make the return order of a shipped order; null when it cannot.
        /// </summary>
        public Order CreateReturnLabelOrder(Order order)
        {
            if (!Session.CurrentSession.IsValid)
            {
                return null;
            }

            try
            {
                var created = CordageClient.createReturnOrder(OrganizationId, Token, order.CordageOrder);
                return created == null ? null : OrderBuffer.Instance.Rebuffer(created);
            }
            catch (Exception ex)
            {
                ex.Log($"Failed to create return order for {order.OrderNumber}.");
                return null;
            }
        }

        /// <summary>
        /// Saves the order's changes; a saved order is no longer dirty. Failures are thrown.
        /// </summary>
        public void Update(Order order)
        {
            if (!Session.CurrentSession.IsValid)
            {
                return;
            }

            CordageClient.update(OrganizationId, Token, order.CordageOrder);
            order.CordageOrder.clearDiff();
        }

        /// <summary>
        /// Saves the buffered ones of these orders through the order updater.
        /// </summary>
        public void StartUpdatingInBatch(List<CordageOrder> orders)
        {
            orders.Select(order => OrderBuffer.Instance.GetOrderById(order.getReadyCloudId().longValue(0)))
                .Where(order => order != null)
                .ToList()
                .ForEach(OrderUpdater.Instance.Update);
        }

        public void Delete(long id)
        {
            if (!Session.CurrentSession.IsValid)
            {
                return;
            }

            CordageClient.delete(OrganizationId, Token, id);
            OrderBuffer.Instance.Remove(id);
        }

        /// <summary>
        /// A failed delete is thrown.
        /// </summary>
        public Task DeleteAsync(long id)
        {
            return Task.Run(() => Delete(id));
        }

        /// <summary>
        /// A buffered order with unsaved changes, or any buffered order while suspended, keeps its
        /// copy.
        /// </summary>
        private Order Buffer(CordageOrder cordageOrder)
        {
            var buffered = OrderBuffer.Instance.GetOrderById(cordageOrder.getReadyCloudId().longValue(0));
            if (buffered != null && (IsSuspended || buffered.CordageOrder.isOrderDirty()))
            {
                return buffered;
            }

            return OrderBuffer.Instance.Rebuffer(cordageOrder);
        }
    }
}
