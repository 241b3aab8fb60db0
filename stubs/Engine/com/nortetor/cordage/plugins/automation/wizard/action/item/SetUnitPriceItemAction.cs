// Stand-in for the shipping engine (com.nortetor.*): rule action that sets an item's unit price.
namespace com.nortetor.cordage.plugins.automation.wizard.action.item
{
    public class SetUnitPriceItemAction : ItemAction
    {
        public SetUnitPriceItemAction(string value) : base(value)
        {
        }
    }
}
