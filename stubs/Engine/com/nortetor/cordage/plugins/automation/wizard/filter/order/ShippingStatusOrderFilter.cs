// Stand-in for the shipping engine (com.nortetor.*): rule filter on an order's shipping status.
using com.nortetor.cordage.orders;
using com.nortetor.cordage.plugins.automation.enums;

namespace com.nortetor.cordage.plugins.automation.wizard.filter.order
{
    public class ShippingStatusOrderFilter : Filter
    {
        private readonly StringOperator _operator;
        private readonly ShippingStatus _status;

        public ShippingStatusOrderFilter(StringOperator stringOperator, ShippingStatus status)
        {
            _operator = stringOperator;
            _status = status;
        }
    }
}
