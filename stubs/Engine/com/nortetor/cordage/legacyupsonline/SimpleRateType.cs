// Stand-in for the shipping engine (com.nortetor.*): a UPS Simple Rate package size.
namespace com.nortetor.cordage.legacyupsonline
{
    public sealed class SimpleRateType
    {
        public static readonly SimpleRateType XS = new SimpleRateType("Extra Small");
        public static readonly SimpleRateType S = new SimpleRateType("Small");
        public static readonly SimpleRateType M = new SimpleRateType("Medium");
        public static readonly SimpleRateType L = new SimpleRateType("Large");
        public static readonly SimpleRateType XL = new SimpleRateType("Extra Large");

        private readonly string displayName;

        private SimpleRateType(string displayName)
        {
            this.displayName = displayName;
        }

        public static SimpleRateType[] values() => new[] { XS, S, M, L, XL };

        public string getDisplayName() => displayName;

        public override string ToString() => displayName;
    }
}
