// Stand-in for the shipping engine (com.nortetor.*): base of the rule actions that change a box.
namespace com.nortetor.cordage.plugins.automation.wizard.action.box
{
    public abstract class BoxAction : Action
    {
        protected BoxAction(string value) : base(value)
        {
        }
    }
}
