// Stand-in for the shipping engine (com.nortetor.*): a contact of the cloud order service (names and addresses), stored as set.
using System.Collections.Generic;
using com.nortetor.cordage.model;
using com.nortetor.cordage.util.dbtypes;
using com.nortetor.orders;

namespace com.nortetor.cordage.readycloud.models
{
    public class Contact : ModelEntry
    {
        private readonly List<OrderAddress> _addresses = new List<OrderAddress>();
        private DBString _firstName = DBString.UNSET;
        private DBString _lastName = DBString.UNSET;
        private DBString _description = DBString.UNSET;
        private DBBoolean _isCompany = DBBoolean.UNSET;

        public Contact()
        {
        }

        // The contact's id and address at the cloud service; the stand-in reaches no service, so they stay unset.
        public DBLong getReadyCloudId() => DBLong.UNSET;
        public DBString getUrl() => DBString.UNSET;

        public DBString getFirstName() => _firstName;
        public void setFirstName(DBString firstName) => _firstName = firstName;
        public DBString getLastName() => _lastName;
        public void setLastName(DBString lastName) => _lastName = lastName;
        public DBString getDescription() => _description;
        public void setDescription(DBString description) => _description = description;
        public DBBoolean getIsCompany() => _isCompany;
        public void setIsCompany(DBBoolean isCompany) => _isCompany = isCompany;

        public void addAddress(OrderAddress address) => _addresses.Add(address);
        public OrderAddress getAddress(int index) => _addresses[index];
        public int getAddressesCount() => _addresses.Count;

        /// <summary>The first address; null when the contact has none.</summary>
        public OrderAddress getDefaultAddress() => _addresses.Count > 0 ? _addresses[0] : null;
    }
}
