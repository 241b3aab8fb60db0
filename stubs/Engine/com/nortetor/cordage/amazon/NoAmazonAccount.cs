// Stand-in for the shipping engine (com.nortetor.*): the placeholder the Amazon module gives while it has no account.
namespace com.nortetor.cordage.amazon
{
    public sealed class NoAmazonAccount : AmazonAccount
    {
        private static readonly NoAmazonAccount instance = new NoAmazonAccount();

        private NoAmazonAccount()
        {
        }

        public static NoAmazonAccount getInstance() => instance;
    }
}
