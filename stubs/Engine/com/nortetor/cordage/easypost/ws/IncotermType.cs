// Stand-in for the shipping engine (com.nortetor.*): who pays duties on an EasyPost international shipment.
namespace com.nortetor.cordage.easypost.ws
{
    public sealed class IncotermType
    {
        public static readonly IncotermType DDU = new IncotermType("DDU");
        public static readonly IncotermType DDP = new IncotermType("DDP");

        private readonly string constantName;

        private IncotermType(string constantName)
        {
            this.constantName = constantName;
        }

        public static IncotermType[] values() => new[] { DDU, DDP };

        public string name() => constantName;

        public override string ToString() => constantName;
    }
}
