// Stand-in for the shipping engine (com.nortetor.*): an organization (account) of the cloud order service.
using com.nortetor.cordage.util.dbtypes;

namespace com.nortetor.cordage.readycloud.models
{
    public class Organization
    {
        private readonly DBLong _readyCloudId = DBLong.UNSET;
        private readonly DBType _name = DBString.UNSET;
        private DBType _url = DBString.UNSET;

        public Organization()
        {
        }

        public Organization(DBLong readyCloudId, DBType name, DBType url)
        {
            _readyCloudId = readyCloudId;
            _name = name;
            _url = url;
        }

        public DBLong getReadyCloudId() => _readyCloudId;
        public DBType getName() => _name;
        public DBType getUrl() => _url;
        public void setUrl(DBType url) => _url = url;
    }
}
