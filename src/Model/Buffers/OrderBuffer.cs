using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using com.nortetor.cordage.notificationcenter;
using com.nortetor.cordage.orders.notification;
using ReadyShipper.Model.Folders;
using ReadyShipper.ReadyCloud.Events;
using CordageOrder = com.nortetor.cordage.orders.Order;

namespace ReadyShipper.Model.Buffers
{
    /// <summary>
    /// The orders loaded from the online service, one wrapper per order id. The engine reads the
    /// same orders through CordageBuffer. Changes to a buffered order are offered to
    /// UpdateRequested, whose handler saves the dirty ones.
    /// </summary>
    public class OrderBuffer
    {
        private readonly ConcurrentDictionary<long, Order> _orders = new ConcurrentDictionary<long, Order>();

        public static OrderBuffer Instance { get; } = new OrderBuffer();

        public com.nortetor.cordage.buffers.OrderBuffer CordageBuffer { get; } = new com.nortetor.cordage.buffers.OrderBuffer();

        public event UpdateRequestedEventHandler<Order> UpdateRequested;

        private OrderBuffer()
        {
        }

        public Order GetOrderById(long id)
        {
            return _orders.TryGetValue(id, out var order) ? order : null;
        }

        public bool ContainsId(long id)
        {
            return _orders.ContainsKey(id);
        }

        /// <summary>
        /// Puts a downloaded order in. An order already buffered takes it as its new source, so
        /// rows and editors bound to the wrapper see the fresh values; otherwise a new wrapper is
        /// buffered. Returns the buffered wrapper.
        /// </summary>
        public Order Rebuffer(CordageOrder cordageOrder)
        {
            var id = cordageOrder.getReadyCloudId().longValue(0);
            var order = _orders.GetOrAdd(id, key => new Order(cordageOrder));
            order.ChangeSource(cordageOrder);
            CordageBuffer.put(id, cordageOrder);
            return order;
        }

        public void Remove(long id)
        {
            _orders.TryRemove(id, out _);
            CordageBuffer.remove(id);
        }

        public IEnumerable<Order> GetBufferedOrders()
        {
            return _orders.Values.ToList();
        }

        /// <summary>
        /// The buffered orders of the folder's matched, unlocked slots in folder order, at most
        /// limit of them when a limit is given.
        /// </summary>
        public IEnumerable<Order> GetLoadedOrders(CompactOrderFolder folder, int? limit = null)
        {
            var orders = folder.GetLoadedContent()
                .Where(item => item.IsMatched == true && !item.IsLocked)
                .Select(item => GetOrderById(item.Id))
                .Where(order => order != null);

            return (limit.HasValue ? orders.Take(limit.Value) : orders).ToList();
        }

        /// <summary>
        /// Only an order held by this buffer is passed on.
        /// </summary>
        public void RequestUpdate(Order order)
        {
            if (order != null && GetOrderById(order.ReadyCloudId) == order)
            {
                UpdateRequested?.Invoke(order);
            }
        }

        /// <summary>
        /// Passes on the buffered order of an engine order, for changes made to its boxes and
        /// items.
        /// </summary>
        public void RequestUpdate(CordageOrder order)
        {
            var id = order?.getReadyCloudId().longValue(0) ?? 0;
            if (id != 0)
            {
                RequestUpdate(GetOrderById(id));
            }
        }

        public static OrderLock Lock(CordageOrder order)
        {
            return new OrderLock(order);
        }

        /// <summary>
        /// Tells the engine that the order is new, so the rules for new orders run on it.
        /// </summary>
        public static void PostNewOrderNotifications(CordageOrder order)
        {
            NotificationCenter.defaultCenter().postNotification(OrderNotifications.NewOrderCreatedNotification, order);
        }

        /// <summary>
        /// Holds the buffered order of the given one for exclusive change by one thread. Order is
        /// null when the buffer does not hold it. Releasing the lock asks for the order to be
        /// saved.
        /// </summary>
        public sealed class OrderLock : IDisposable
        {
            private readonly Order _buffered;

            public CordageOrder Order { get; }

            internal OrderLock(CordageOrder order)
            {
                var id = order?.getReadyCloudId().longValue(0) ?? 0;
                _buffered = id == 0 ? null : Instance.GetOrderById(id);
                if (_buffered == null)
                {
                    return;
                }

                Monitor.Enter(_buffered);
                Order = _buffered.CordageOrder;
            }

            public void Dispose()
            {
                if (_buffered == null)
                {
                    return;
                }

                Monitor.Exit(_buffered);
                Instance.RequestUpdate(_buffered);
            }
        }
    }
}
