// Stand-in for the shipping engine (com.nortetor.*): rule action that sets an EasyPost order's incoterm.
namespace com.nortetor.cordage.plugins.automation.wizard.action.order.easypost
{
    public class EasyPostIncotermOrderAction : Action
    {
        public EasyPostIncotermOrderAction(string value) : base(value)
        {
        }
    }
}
