/*
 * Wraps a cordage CloudFile in a change-notifying model and exposes its creation time as a
 * NativeDBLong of epoch milliseconds.
 */
using com.nortetor.cordage.readycloud;
using org.joda.time;
using ReadyShipper.Cordage.NativeDBTypes;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.Model
{
    public class CloudFile : PropertyNotifier<com.nortetor.cordage.readycloud.CloudFile>
    {

        public CloudFile() : base(new com.nortetor.cordage.readycloud.CloudFile())
        {

        }

        public CloudFile(com.nortetor.cordage.readycloud.CloudFile source) : base(source)
        {

        }

        public NativeDBLong CreatedAt
        {
            // An unset source date reads as 0 instead of being converted.
            get => new NativeDBLong(_source.getCreatedAt().isSet() ? _source.getCreatedAt().asDateTimeForce().getMillis() : 0);
            set {
                // An equal value returns early, so the source is not rewritten and no notification
                // fires.
                if (Equals(CreatedAt, value)) return;
                _source.setCreatedAt(com.nortetor.cordage.util.dbtypes.DBDate.of(value.CordageValue));
                OnPropertyChanged();
            }
        }

    }
}
