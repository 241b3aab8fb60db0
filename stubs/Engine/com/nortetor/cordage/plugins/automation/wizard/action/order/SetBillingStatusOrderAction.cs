// Stand-in for the shipping engine (com.nortetor.*): rule action that sets an order's billing status.
using System.Linq;
using com.nortetor.cordage.orders;

namespace com.nortetor.cordage.plugins.automation.wizard.action.order
{
    public class SetBillingStatusOrderAction : Action
    {
        public SetBillingStatusOrderAction(string value) : base(value)
        {
        }

        public override string getDisplayValue()
        {
            return BillingStatus.values().FirstOrDefault(status => status.getId() == getValue())?.getDisplayName() ?? getValue();
        }
    }
}
