// Stand-in for the shipping engine (com.nortetor.*): rule action that sets an order's ship type.
namespace com.nortetor.cordage.plugins.automation.wizard.action.order
{
    public class SetShipTypeOrderAction : Action
    {
        public SetShipTypeOrderAction(string value) : base(value)
        {
        }
    }
}
