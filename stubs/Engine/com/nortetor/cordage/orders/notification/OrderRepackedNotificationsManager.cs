// Stand-in for the shipping engine (com.nortetor.*): "order repacked" notices; post(id) reaches the handler of every observing manager.
using System.Collections.Generic;

namespace com.nortetor.cordage.orders.notification
{
    public abstract class OrderRepackedNotificationsManager
    {
        private static readonly List<OrderRepackedNotificationsManager> Observers = new List<OrderRepackedNotificationsManager>();

        public void observe()
        {
            lock (Observers)
            {
                if (!Observers.Contains(this))
                {
                    Observers.Add(this);
                }
            }
        }

        public void stopObserving()
        {
            lock (Observers)
            {
                Observers.Remove(this);
            }
        }

        public void post(long id)
        {
            OrderRepackedNotificationsManager[] observers;
            lock (Observers)
            {
                observers = Observers.ToArray();
            }
            foreach (var observer in observers)
            {
                observer.handler(id);
            }
        }

        protected abstract void handler(long id);
    }
}
