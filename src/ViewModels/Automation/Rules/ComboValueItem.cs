namespace ReadyShipper.ViewModels.Automation.Rules
{
    /// <summary>
    /// One choice of a rule combo box: the value saved into the rule and the text shown for it.
    /// Two items with the same value are equal, so a choice rebuilt from a saved rule selects the
    /// matching item of a freshly built list.
    /// </summary>
    public class ComboValueItem
    {
        public string Value { get; }
        public string DisplayValue { get; }

        public ComboValueItem(string value) : this(value, value)
        {
        }

        public ComboValueItem(string value, string displayValue)
        {
            Value = value;
            DisplayValue = displayValue;
        }

        public override bool Equals(object obj)
        {
            return obj is ComboValueItem other && string.Equals(Value, other.Value);
        }

        public override int GetHashCode()
        {
            return Value?.GetHashCode() ?? 0;
        }

        public override string ToString()
        {
            return DisplayValue;
        }
    }
}
