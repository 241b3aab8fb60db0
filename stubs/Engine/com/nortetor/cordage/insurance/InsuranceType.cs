// Stand-in for the shipping engine (com.nortetor.*): who insures a box (no one, the carrier or a third party).
namespace com.nortetor.cordage.insurance
{
    public sealed class InsuranceType
    {
        public static readonly InsuranceType NONE = new InsuranceType("None");
        public static readonly InsuranceType CARRIER = new InsuranceType("Carrier");
        public static readonly InsuranceType INSURESHIELD = new InsuranceType("InsureShield");

        private readonly string _value;

        private InsuranceType(string value)
        {
            _value = value;
        }

        public static InsuranceType[] values() => new[] { NONE, CARRIER, INSURESHIELD };

        public string getValue() => _value;

        public override string ToString() => _value;
    }
}
