// Stand-in for the shipping engine (com.nortetor.*): the Asendia view of an order.
using com.nortetor.cordage.orders;

namespace com.nortetor.cordage.asendia
{
    public class AsendiaOrder
    {
        private readonly Order order;

        public AsendiaOrder(Order order)
        {
            this.order = order;
        }

        /// <summary>The order's ship type as an Asendia service; null when it is not one.</summary>
        public AsendiaShipType getShipType() => AsendiaShipType.fromString(order.getShipType()?.toString());
    }
}
