// Stand-in for the shipping engine (com.nortetor.*): a carrier's rate quote for one ship type.
using com.nortetor.cordage.util.dbtypes;

namespace com.nortetor.cordage.orders
{
    public class Rate
    {
        private readonly ShipType _shipType;
        private readonly DBMoney _total;
        private readonly DBString _deliveryDate;

        public Rate(ShipType shipType, DBMoney total, DBString deliveryDate = null)
        {
            _shipType = shipType;
            _total = total;
            _deliveryDate = deliveryDate ?? DBString.UNSET;
        }

        public ShipType getShipType() => _shipType;
        public DBMoney getTotal() => _total;
        public DBString getDeliveryDate() => _deliveryDate;
    }
}
