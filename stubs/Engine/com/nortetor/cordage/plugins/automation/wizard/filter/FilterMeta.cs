// Stand-in for the shipping engine (com.nortetor.*): what the wizard knows of a filter kind (its name, display name, and whether it compares numbers or joins filters); type of a filter's META.
namespace com.nortetor.cordage.plugins.automation.wizard.filter
{
    public class FilterMeta
    {
        private readonly string _name;
        private readonly string _displayName;
        private readonly bool _numeric;
        private readonly bool _logical;

        public FilterMeta(string name, string displayName, bool numeric = false, bool logical = false)
        {
            _name = name;
            _displayName = displayName;
            _numeric = numeric;
            _logical = logical;
        }

        public string getName() => _name;
        public string getDisplayName() => _displayName;
        public bool isNumeric() => _numeric;
        public bool isLogical() => _logical;
    }
}
