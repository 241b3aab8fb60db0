// Stand-in for the shipping engine (com.nortetor.*): a Visible account (credentials, API keys, test settings), stored as set.
using com.nortetor.cordage.plugins;

namespace com.nortetor.cordage.visible
{
    public class VisibleAccount : ShipperPostageAccount
    {
        private string _prodApiKey;
        private string _prodApiSecret;
        private string _testApiKey;
        private string _testApiSecret;
        private bool _testMode;
        private bool _testEnvironment;

        public VisibleAccount(VisibleShipModule module) : base(module)
        {
        }

        public string getProdApiKey() => _prodApiKey;
        public void setProdApiKey(string value) => _prodApiKey = value;

        public string getProdApiSecret() => _prodApiSecret;
        public void setProdApiSecret(string value) => _prodApiSecret = value;

        public string getTestApiKey() => _testApiKey;
        public void setTestApiKey(string value) => _testApiKey = value;

        public string getTestApiSecret() => _testApiSecret;
        public void setTestApiSecret(string value) => _testApiSecret = value;

        public bool isTestMode() => _testMode;
        public void setTestMode(bool value) => _testMode = value;

        public bool isTestEnvironment() => _testEnvironment;
        public void setTestEnvironment(bool value) => _testEnvironment = value;
    }
}
