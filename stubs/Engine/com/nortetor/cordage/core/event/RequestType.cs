// Stand-in for the shipping engine (com.nortetor.*): the kind of request that needed payment.
namespace com.nortetor.cordage.core.@event
{
    public sealed class RequestType
    {
        public static readonly RequestType WalletTransaction = new RequestType("WalletTransaction");
        public static readonly RequestType Insurance = new RequestType("Insurance");

        private readonly string name;

        private RequestType(string name)
        {
            this.name = name;
        }

        public override string ToString() => name;
    }
}
