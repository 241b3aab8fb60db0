// Stand-in for the shipping engine (com.nortetor.*): comparison operator of a numeric rule filter.
namespace com.nortetor.cordage.plugins.automation.enums
{
    public sealed class NumericOperator : Operator
    {
        public static readonly NumericOperator EQ = new NumericOperator("EQ");
        public static readonly NumericOperator GTE = new NumericOperator("GTE");
        public static readonly NumericOperator LT = new NumericOperator("LT");

        private static readonly NumericOperator[] All = { EQ, GTE, LT };

        private readonly string _name;

        private NumericOperator(string name)
        {
            _name = name;
        }

        public static NumericOperator[] values() => (NumericOperator[])All.Clone();

        public string name() => _name;
        public override string ToString() => _name;
    }
}
