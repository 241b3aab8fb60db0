// Stand-in for the shipping engine (com.nortetor.*): observes the cloud service's "authorization required" answers and calls handler.
namespace com.nortetor.cordage.readycloud.notifications
{
    public abstract class AuthorizationRequiredNotificationsManager
    {
        // The stand-in reaches no service, so there is nothing to observe.
        public void observe()
        {
        }

        public void stopObserving()
        {
        }

        /// <summary>Called when the cloud service refuses the session; the stand-in reaches no service, so never.</summary>
        protected abstract void handler();
    }
}
