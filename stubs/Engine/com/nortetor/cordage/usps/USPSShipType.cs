// Stand-in for the shipping engine (com.nortetor.*): the USPS ship types the program names.
using com.nortetor.cordage.orders;

namespace com.nortetor.cordage.usps
{
    public class USPSShipType : ShipType
    {
        public static readonly USPSShipType EXPRESS = new USPSShipType("EXPRESS", "Priority Mail Express");

        private USPSShipType(string name, string displayName) : base(name, displayName)
        {
        }
    }
}
