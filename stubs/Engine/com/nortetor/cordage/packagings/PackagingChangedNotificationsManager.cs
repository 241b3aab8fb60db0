// Stand-in for the shipping engine (com.nortetor.*): observes changes of packagings and hands each (id, changed key paths) to handler.
namespace com.nortetor.cordage.packagings
{
    public abstract class PackagingChangedNotificationsManager
    {
        // The stand-in gathers no changes, so observing changes nothing.
        public void observe()
        {
        }

        public void stopObserving()
        {
        }

        /// <summary>Drops changes gathered but not handed on yet; the stand-in gathers none.</summary>
        public void reset()
        {
        }

        protected abstract void handler(long id, java.util.List keyPaths);
    }
}
