// Stand-in for the shipping engine (com.nortetor.*): rule filter on the ship-to country (one code, or a comma list).
using com.nortetor.cordage.plugins.automation.enums;

namespace com.nortetor.cordage.plugins.automation.wizard.filter.order
{
    public class ShipToCountryOrderFilter : Filter
    {
        public static readonly FilterMeta META = new FilterMeta("ship_to_country", "Ship-to country");

        private readonly StringOperator _operator;
        private readonly string _countries;

        public ShipToCountryOrderFilter(StringOperator stringOperator, string countries)
        {
            _operator = stringOperator;
            _countries = countries;
        }

        public override FilterMeta getMeta() => META;
        public override Operator getOperator() => _operator;
        public override string getValue() => _countries;
    }
}
