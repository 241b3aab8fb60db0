// Stand-in for the shipping engine (com.nortetor.*): a settings backup file kept at the cloud order service.
using com.nortetor.cordage.util.dbtypes;

namespace com.nortetor.cordage.readycloud
{
    public class CloudFile
    {
        private DBDate _createdAt = DBDate.UNSET;

        public DBDate getCreatedAt() => _createdAt;
        public void setCreatedAt(DBDate createdAt) => _createdAt = createdAt;
    }
}
