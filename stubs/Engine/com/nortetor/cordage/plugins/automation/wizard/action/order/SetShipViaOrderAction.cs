// Stand-in for the shipping engine (com.nortetor.*): rule action that sets an order's carrier (ship via).
namespace com.nortetor.cordage.plugins.automation.wizard.action.order
{
    public class SetShipViaOrderAction : Action
    {
        public SetShipViaOrderAction(string value) : base(value)
        {
        }
    }
}
