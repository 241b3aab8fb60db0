// Stand-in for the shipping engine (com.nortetor.*): rule action that sets a box's insurance type.
namespace com.nortetor.cordage.plugins.automation.wizard.action.box
{
    public class SetInsuranceTypeBoxAction : BoxAction
    {
        public SetInsuranceTypeBoxAction(string value) : base(value)
        {
        }
    }
}
