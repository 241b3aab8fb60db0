// Stand-in for the shipping engine (com.nortetor.*): rule action that overrides a box's weight.
namespace com.nortetor.cordage.plugins.automation.wizard.action.box
{
    public class SetOverriddenWeightBoxAction : BoxAction
    {
        public SetOverriddenWeightBoxAction(string value) : base(value)
        {
        }
    }
}
