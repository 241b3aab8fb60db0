// Stand-in for the shipping engine (com.nortetor.*): base of the rule actions that change an item.
namespace com.nortetor.cordage.plugins.automation.wizard.action.item
{
    public abstract class ItemAction : Action
    {
        protected ItemAction(string value) : base(value)
        {
        }
    }
}
