// Stand-in for the shipping engine (com.nortetor.*): the orders the program has loaded, by cloud id, for the engine to look up.
using System.Collections.Concurrent;
using com.nortetor.cordage.orders;

namespace com.nortetor.cordage.buffers
{
    public class OrderBuffer
    {
        private readonly ConcurrentDictionary<long, Order> _orders = new ConcurrentDictionary<long, Order>();

        public Order get(long id) => _orders.TryGetValue(id, out var order) ? order : null;
        public void put(long id, Order order) => _orders[id] = order;
        public void remove(long id) => _orders.TryRemove(id, out _);
    }
}
