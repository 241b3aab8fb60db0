// Stand-in for the shipping engine (com.nortetor.*): why an insured shipment is claimed for.
namespace com.nortetor.cordage.insurance.insureshield.ws
{
    public sealed class LossCause
    {
        public static readonly LossCause ABANDONMENT = new LossCause("ABANDONMENT", "Abandonment");
        public static readonly LossCause AIRPLANE_CRASH = new LossCause("AIRPLANE_CRASH", "Airplane crash");
        public static readonly LossCause DAMAGE = new LossCause("DAMAGE", "Damage");
        public static readonly LossCause DELAY = new LossCause("DELAY", "Delay");
        public static readonly LossCause LOSS = new LossCause("LOSS", "Loss");
        public static readonly LossCause MISSING = new LossCause("MISSING", "Missing");

        private readonly string _name;
        private readonly string _description;

        private LossCause(string name, string description)
        {
            _name = name;
            _description = description;
        }

        public string getDescription() => _description;

        public override string ToString() => _name;
    }
}
