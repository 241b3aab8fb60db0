// Stand-in for the shipping engine (com.nortetor.*): rule filter on an item's unit price.
using com.nortetor.cordage.plugins.automation.enums;
using com.nortetor.cordage.util.dbtypes;

namespace com.nortetor.cordage.plugins.automation.wizard.filter.item
{
    public class UnitPriceItemFilter : Filter
    {
        public static readonly FilterMeta META = new FilterMeta("unit_price", "Item unit price", numeric: true);

        private readonly NumericOperator _operator;
        private readonly DBMoney _price;

        public UnitPriceItemFilter(NumericOperator numericOperator, string price)
        {
            _operator = numericOperator;
            _price = Parse(price, DBMoney.of);
        }

        public override FilterMeta getMeta() => META;
        public override Operator getOperator() => _operator;
        public override string getValue() => _price.toString();
    }
}
