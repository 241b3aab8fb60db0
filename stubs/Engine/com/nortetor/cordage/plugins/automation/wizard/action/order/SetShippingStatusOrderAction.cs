// Stand-in for the shipping engine (com.nortetor.*): rule action that sets an order's shipping status.
using System.Linq;
using com.nortetor.cordage.orders;

namespace com.nortetor.cordage.plugins.automation.wizard.action.order
{
    public class SetShippingStatusOrderAction : Action
    {
        public SetShippingStatusOrderAction(string value) : base(value)
        {
        }

        public override string getDisplayValue()
        {
            return ShippingStatus.values().FirstOrDefault(status => status.getId() == getValue())?.getDisplayName() ?? getValue();
        }
    }
}
