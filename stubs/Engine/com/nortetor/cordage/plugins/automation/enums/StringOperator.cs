// Stand-in for the shipping engine (com.nortetor.*): comparison operator of a text rule filter.
namespace com.nortetor.cordage.plugins.automation.enums
{
    public sealed class StringOperator : Operator
    {
        public static readonly StringOperator EQ = new StringOperator("EQ");
        public static readonly StringOperator ANY_OF = new StringOperator("ANY_OF");

        private static readonly StringOperator[] All = { EQ, ANY_OF };

        private readonly string _name;

        private StringOperator(string name)
        {
            _name = name;
        }

        public static StringOperator[] values() => (StringOperator[])All.Clone();

        public string name() => _name;
        public override string ToString() => _name;
    }
}
