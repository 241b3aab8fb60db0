// Stand-in for the shipping engine (com.nortetor.*): an Endicia postage account.
using com.nortetor.cordage.plugins;

namespace com.nortetor.cordage.endicia
{
    public class EndiciaAccount : ShipperPostageAccount
    {
        public EndiciaAccount(ShippingModule module) : base(module)
        {
        }
    }
}
