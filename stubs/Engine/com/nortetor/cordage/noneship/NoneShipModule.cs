// Stand-in for the shipping engine (com.nortetor.*): the shipping module of orders that have no carrier chosen.
using com.nortetor.cordage.plugins;

namespace com.nortetor.cordage.noneship
{
    public class NoneShipModule : ShippingModule
    {
    }
}
