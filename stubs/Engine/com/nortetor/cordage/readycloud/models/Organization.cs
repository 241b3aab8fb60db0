// Stand-in for the shipping engine (com.nortetor.*): an organization (account) of the cloud order service.
using com.nortetor.cordage.util.dbtypes;

namespace com.nortetor.cordage.readycloud.models
{
    public class Organization
    {
        // The organization's id and name come from the cloud service; the stand-in reaches no service, so they stay unset.
        public DBLong getReadyCloudId() => DBLong.UNSET;
        public DBType getName() => DBString.UNSET;

        /// <summary>The address requests for the organization go to; the stand-in sends none, so it is not kept.</summary>
        public void setUrl(DBType url)
        {
        }
    }
}
