// Stand-in for the shipping engine (com.nortetor.*): rule filter on an order's shipping status.
using com.nortetor.cordage.orders;
using com.nortetor.cordage.plugins.automation.enums;

namespace com.nortetor.cordage.plugins.automation.wizard.filter.order
{
    public class ShippingStatusOrderFilter : Filter
    {
        public static readonly FilterMeta META = new FilterMeta("shipping_status", "Shipping status");

        private readonly StringOperator _operator;
        private readonly ShippingStatus _status;

        public ShippingStatusOrderFilter(StringOperator stringOperator, ShippingStatus status)
        {
            _operator = stringOperator;
            _status = status;
        }

        public override FilterMeta getMeta() => META;
        public override Operator getOperator() => _operator;
        public override string getValue() => _status?.getId();
    }
}
