// Stand-in for the shipping engine (com.nortetor.*): rule action that sets a box's insured value from a template.
using System.Linq;

namespace com.nortetor.cordage.plugins.automation.wizard.action.box
{
    public class SetInsuredValueBoxAction : BoxAction
    {
        public SetInsuredValueBoxAction(string value) : base(value)
        {
        }

        public override string getDisplayValue()
        {
            return Values.values().FirstOrDefault(option => option.getTemplateValue() == getValue())?.getValue() ?? getValue();
        }

        /// <summary>The choices of insured value: a template the engine fills in, and its display text.</summary>
        public sealed class Values
        {
            public static readonly Values DECLARED_VALUE = new Values("{{declared_value}}", "Declared value");
            public static readonly Values ITEMS_TOTAL = new Values("{{items_total}}", "Total of the box's items");

            private static readonly Values[] All = { DECLARED_VALUE, ITEMS_TOTAL };

            private readonly string _templateValue;
            private readonly string _value;

            private Values(string templateValue, string value)
            {
                _templateValue = templateValue;
                _value = value;
            }

            public static Values[] values() => (Values[])All.Clone();

            public string getTemplateValue() => _templateValue;
            public string getValue() => _value;
        }
    }
}
