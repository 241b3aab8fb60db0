using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.ViewModels.Automation.Rules
{
    /// <summary>
    /// One check box of a rule check list: the value saved into the rule, the text shown for it
    /// and whether it is checked.
    /// </summary>
    public class CheckListValueItem : PropertyNotifier
    {
        private bool _isChecked;

        public string Value { get; }
        public string DisplayValue { get; }

        public bool IsChecked
        {
            get => _isChecked;
            set => SetField(ref _isChecked, value);
        }

        public CheckListValueItem(string value, string displayValue, bool isChecked)
        {
            Value = value;
            DisplayValue = displayValue;
            _isChecked = isChecked;
        }
    }
}
