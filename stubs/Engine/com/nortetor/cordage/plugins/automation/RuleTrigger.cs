// Stand-in for the shipping engine (com.nortetor.*): when an automation rule runs (enum-like constants).
namespace com.nortetor.cordage.plugins.automation
{
    public sealed class RuleTrigger
    {
        public static readonly RuleTrigger MANUAL = new RuleTrigger("MANUAL", "Manually (hotkey)");
        public static readonly RuleTrigger BEFORE_SHIPPING = new RuleTrigger("BEFORE_SHIPPING", "Before shipping");
        public static readonly RuleTrigger INCOMING_ORDER_IN_VIEW = new RuleTrigger("INCOMING_ORDER_IN_VIEW", "Incoming order in the view");

        private readonly string _name;
        private readonly string _displayName;

        private RuleTrigger(string name, string displayName)
        {
            _name = name;
            _displayName = displayName;
        }

        public string getDisplayName() => _displayName;
        public override string ToString() => _name;
    }
}
