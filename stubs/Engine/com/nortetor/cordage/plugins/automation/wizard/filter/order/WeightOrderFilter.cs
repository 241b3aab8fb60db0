// Stand-in for the shipping engine (com.nortetor.*): rule filter on an order's weight.
using com.nortetor.cordage.plugins.automation.enums;
using com.nortetor.cordage.util.dbtypes;

namespace com.nortetor.cordage.plugins.automation.wizard.filter.order
{
    public class WeightOrderFilter : Filter
    {
        public static readonly FilterMeta META = new FilterMeta("weight", "Order weight", numeric: true);

        private readonly NumericOperator _operator;
        private readonly DBWeight _weight;

        public WeightOrderFilter(NumericOperator numericOperator, string weight)
        {
            _operator = numericOperator;
            _weight = Parse(weight, DBWeight.of);
        }

        public override FilterMeta getMeta() => META;
        public override Operator getOperator() => _operator;
        public override string getValue() => _weight.toString();
    }
}
