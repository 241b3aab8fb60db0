// Stand-in for the shipping engine (com.nortetor.*): rule action that sets an Asendia order's incoterm.
namespace com.nortetor.cordage.plugins.automation.wizard.action.order.asendia
{
    public class AsendiaIncotermOrderAction : Action
    {
        public AsendiaIncotermOrderAction(string value) : base(value)
        {
        }
    }
}
