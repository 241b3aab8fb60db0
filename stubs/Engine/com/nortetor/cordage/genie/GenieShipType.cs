// Stand-in for the shipping engine (com.nortetor.*): ship types that let the engine pick the service by rate or transit days.
using com.nortetor.cordage.orders;

namespace com.nortetor.cordage.genie
{
    public sealed class GenieShipType : ShipType
    {
        public static readonly GenieShipType CHEAPEST = new GenieShipType("GENIE_CHEAPEST", "Cheapest");
        public static readonly GenieShipType FASTEST = new GenieShipType("GENIE_FASTEST", "Fastest");

        public static readonly GenieShipType[] ALL = { CHEAPEST, FASTEST };

        private GenieShipType(string name, string displayName) : base(name, displayName)
        {
        }
    }
}
