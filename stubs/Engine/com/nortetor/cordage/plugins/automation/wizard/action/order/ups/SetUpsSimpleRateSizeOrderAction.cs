// Stand-in for the shipping engine (com.nortetor.*): rule action that sets a UPS order's simple-rate size.
namespace com.nortetor.cordage.plugins.automation.wizard.action.order.ups
{
    public class SetUpsSimpleRateSizeOrderAction : Action
    {
        public SetUpsSimpleRateSizeOrderAction(string value) : base(value)
        {
        }
    }
}
