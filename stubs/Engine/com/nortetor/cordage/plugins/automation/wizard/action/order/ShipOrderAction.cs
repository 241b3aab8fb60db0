// Stand-in for the shipping engine (com.nortetor.*): rule action that ships an order.
namespace com.nortetor.cordage.plugins.automation.wizard.action.order
{
    public class ShipOrderAction : Action
    {
        public ShipOrderAction(string value) : base(value)
        {
        }
    }
}
