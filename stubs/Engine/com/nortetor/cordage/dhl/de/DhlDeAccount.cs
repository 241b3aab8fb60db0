// Stand-in for the shipping engine (com.nortetor.*): a Deutsche Post DHL account (its keys, secrets and sign-in names).
namespace com.nortetor.cordage.dhl.de
{
    public class DhlDeAccount : Account
    {
        private string name;
        private string user;
        private string signature;
        private string accountNumber;
        private string apiKey;
        private string apiSecret;
        private string consumerKey;
        private string consumerSecret;
        private bool testEnvironment;
        private readonly string internalId = System.Guid.NewGuid().ToString("N");

        public string getInternalId() => internalId;

        public string getName() => name;
        public void setName(string value) => name = value;
        public string getUser() => user;
        public void setUser(string value) => user = value;
        public string getSignature() => signature;
        public void setSignature(string value) => signature = value;
        public string getAccountNumber() => accountNumber;
        public void setAccountNumber(string value) => accountNumber = value;
        public string getApiKey() => apiKey;
        public void setApiKey(string value) => apiKey = value;
        public string getApiSecret() => apiSecret;
        public void setApiSecret(string value) => apiSecret = value;
        public string getConsumerKey() => consumerKey;
        public void setConsumerKey(string value) => consumerKey = value;
        public string getConsumerSecret() => consumerSecret;
        public void setConsumerSecret(string value) => consumerSecret = value;
        public bool isTestEnvironment() => testEnvironment;
        public void setTestEnvironment(bool value) => testEnvironment = value;
    }
}
