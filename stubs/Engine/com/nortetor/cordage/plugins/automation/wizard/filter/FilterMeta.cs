// Stand-in for the shipping engine (com.nortetor.*): what the wizard knows of a filter kind (its name); type of a filter's META.
namespace com.nortetor.cordage.plugins.automation.wizard.filter
{
    public class FilterMeta
    {
        private readonly string _name;

        public FilterMeta(string name)
        {
            _name = name;
        }

        public string getName() => _name;
    }
}
