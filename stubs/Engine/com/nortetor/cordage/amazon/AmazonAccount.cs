// Stand-in for the shipping engine (com.nortetor.*): an Amazon shipping account.
namespace com.nortetor.cordage.amazon
{
    public class AmazonAccount : Account
    {
        private readonly string internalId = System.Guid.NewGuid().ToString("N");

        public string getInternalId() => internalId;
    }
}
