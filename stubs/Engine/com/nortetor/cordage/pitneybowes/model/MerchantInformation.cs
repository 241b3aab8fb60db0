// Stand-in for the shipping engine (com.nortetor.*): what the Pitney Bowes service tells of a registered merchant.
using com.nortetor.cordage.util.dbtypes;

namespace com.nortetor.cordage.pitneybowes.model
{
    public class MerchantInformation
    {
        public string accountNumber;
        public string enterpriseAccount;
        public string fullName;
        public string merchantStatus;
        public string merchantStatusReason;
        public string subscriptionAccount;
        public DBDate registeredDate;
    }
}
