// Stand-in for the shipping engine (com.nortetor.*): observes changes of orders and hands each (id, changed key paths) to handler.
namespace com.nortetor.cordage.orders.notification
{
    public abstract class OrderChangedNotificationsManager
    {
        private bool _observing;

        public void observe() => _observing = true;
        public void stopObserving() => _observing = false;

        /// <summary>Drops changes gathered but not handed on yet; the stand-in gathers none.</summary>
        public void reset()
        {
        }

        protected abstract void handler(long id, java.util.List keyPaths);
    }
}
