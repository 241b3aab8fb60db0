// Stand-in for the shipping engine (com.nortetor.*): rule action that sets an item's unit weight.
namespace com.nortetor.cordage.plugins.automation.wizard.action.item
{
    public class SetUnitWeightItemAction : ItemAction
    {
        public SetUnitWeightItemAction(string value) : base(value)
        {
        }
    }
}
