// Stand-in for the shipping engine (com.nortetor.*): an Asendia account (credentials and processing location).
namespace com.nortetor.cordage.asendia
{
    public class AsendiaAccount : Account
    {
        private string name;
        private string username;
        private string password;
        private string accountNumber;
        private string processingLocation;
        private bool testEnvironment;
        private readonly string internalId = System.Guid.NewGuid().ToString("N");

        public string getInternalId() => internalId;

        public string getName() => name;
        public void setName(string value) => name = value;
        public string getUsername() => username;
        public void setUsername(string value) => username = value;
        public string getPassword() => password;
        public void setPassword(string value) => password = value;
        public string getAccountNumber() => accountNumber;
        public void setAccountNumber(string value) => accountNumber = value;
        public string getProcessingLocation() => processingLocation;
        public void setProcessingLocation(string value) => processingLocation = value;
        public bool isTestEnvironment() => testEnvironment;
        public void setTestEnvironment(bool value) => testEnvironment = value;
    }
}
