// Stand-in for the shipping engine (com.nortetor.*): a UPS ship type (service).
using com.nortetor.cordage.orders;

namespace com.nortetor.cordage.legacyupsonline
{
    public sealed class UPSShipType : ShipType
    {
        public static readonly UPSShipType UPS_SUREPOST = new UPSShipType("UPS_SUREPOST", "UPS SurePost");

        private UPSShipType(string name, string displayName) : base(name, displayName)
        {
        }
    }
}
