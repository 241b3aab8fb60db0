// Stand-in for the shipping engine (com.nortetor.*): a carrier's rate quote for one ship type.
using com.nortetor.cordage.util.dbtypes;

namespace com.nortetor.cordage.orders
{
    public class Rate
    {
        private readonly ShipType _shipType;
        private readonly DBMoney _total;

        public Rate(ShipType shipType, DBMoney total)
        {
            _shipType = shipType;
            _total = total;
        }

        public ShipType getShipType() => _shipType;
        public DBMoney getTotal() => _total;
    }
}
