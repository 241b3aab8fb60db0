// Stand-in for the shipping engine (com.nortetor.*): rule action that sets an item's description.
namespace com.nortetor.cordage.plugins.automation.wizard.action.item
{
    public class SetDescriptionItemAction : ItemAction
    {
        public SetDescriptionItemAction(string value) : base(value)
        {
        }
    }
}
