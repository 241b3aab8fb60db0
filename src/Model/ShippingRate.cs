/*
 * Read-only wrapper over a library Rate that exposes its total and ship type, fetching each value
 * from the rate on every read.
 */
using com.nortetor.cordage.orders;
using com.nortetor.cordage.util.dbtypes;

namespace ReadyShipper.Model
{
    public class ShippingRate
    {
        private Rate _cordageRate;

        public ShippingRate(Rate cordageRate)
        {
            this._cordageRate = cordageRate;
        }

        public DBMoney Total
        {
            get { return _cordageRate.getTotal(); }
        }

        public ShipType ShipType
        {
            get { return _cordageRate.getShipType(); }
        }
    }
}
