// Stand-in for the shipping engine (com.nortetor.*): rule action that prints an order's forms.
namespace com.nortetor.cordage.plugins.automation.wizard.action.order
{
    public class PrintOrderAction : Action
    {
        public PrintOrderAction(string value) : base(value)
        {
        }
    }
}
