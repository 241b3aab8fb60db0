// Stand-in for the shipping engine (com.nortetor.*): a USPS account (name, user name, password), stored as set.
using com.nortetor.cordage.plugins;

namespace com.nortetor.cordage.usps
{
    public class USPSAccount : ShipperPostageAccount
    {
        public USPSAccount(USPSShipModule module) : base(module)
        {
        }

        public string toString() => "USPS";

        public override string ToString() => toString();
    }
}
