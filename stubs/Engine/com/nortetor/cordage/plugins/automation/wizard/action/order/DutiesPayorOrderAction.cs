// Stand-in for the shipping engine (com.nortetor.*): rule action that sets who pays an order's duties.
namespace com.nortetor.cordage.plugins.automation.wizard.action.order
{
    public class DutiesPayorOrderAction : Action
    {
        public DutiesPayorOrderAction(string value) : base(value)
        {
        }
    }
}
