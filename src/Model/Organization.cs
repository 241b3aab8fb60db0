using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.Model
{
    /// <summary>
    /// Wraps an organization of the online service, as loaded at sign-in; WrappedValue is what
    /// the session is set with.
    /// </summary>
    public class Organization : PropertyNotifier<com.nortetor.cordage.readycloud.models.Organization>
    {
        public Organization()
        {
        }

        public Organization(com.nortetor.cordage.readycloud.models.Organization source) : base(source)
        {
        }

        /// <summary>
        /// Gives 0 when no organization is wrapped or its id is unset.
        /// </summary>
        public long Id => _source?.getReadyCloudId().longValue(0) ?? 0;

        public string Name => _source?.getName().toString(string.Empty);
    }
}
