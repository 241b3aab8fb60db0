// Stand-in for the shipping engine (com.nortetor.*): a FedEx account (credentials, ship-from address, defaults), stored as set.
using com.nortetor.cordage.util.dbtypes;
using com.nortetor.orders;

namespace com.nortetor.cordage.fedex
{
    public class FedExAccount : Account
    {
        private readonly OrderAddress _address = new OrderAddress();
        private string _name;
        private string _accountNumber;
        private string _meterNumber;
        private string _username;
        private string _password;
        private DBString _shipFromTaxId = DBString.UNSET;
        private TaxIdType _shipFromTaxIdType;
        private string _defaultPackageType;
        private bool _advanceAddressValidation;
        private DBBoolean _defaultOneRate = DBBoolean.UNSET;
        private string _smartPostHubId;
        private SmartPostAncillaryEndorsement _smartPostAncillaryEndorsement;
        private string _thirdPartyAccount;
        private DBString _thirdPartyCountry = DBString.UNSET;
        private bool _useThirdPartyBilling;
        private bool _testMode;
        private readonly string _internalId = System.Guid.NewGuid().ToString("N");

        public string getInternalId() => _internalId;

        public string getName() => _name;
        public void setName(string value) => _name = value;

        public string getAccountNumber() => _accountNumber;
        public void setAccountNumber(string value) => _accountNumber = value;

        public string getMeterNumber() => _meterNumber;
        public void setMeterNumber(string value) => _meterNumber = value;

        public string getUsername() => _username;
        public void setUsername(string value) => _username = value;

        public string getPassword() => _password;
        public void setPassword(string value) => _password = value;

        /// <summary>The ship-from address; edited in place.</summary>
        public OrderAddress getAddress() => _address;

        public DBString getShipFromTaxId() => _shipFromTaxId;
        public void setShipFromTaxId(DBString value) => _shipFromTaxId = value ?? DBString.UNSET;

        public TaxIdType getShipFromTaxIdType() => _shipFromTaxIdType;
        public void setShipFromTaxIdType(TaxIdType value) => _shipFromTaxIdType = value;

        public string getDefaultPackageType() => _defaultPackageType;
        public void setDefaultPackageType(string value) => _defaultPackageType = value;

        public bool isAdvanceAddressValidation() => _advanceAddressValidation;
        public void setAdvanceAddressValidation(bool value) => _advanceAddressValidation = value;

        public DBBoolean getDefaultOneRate() => _defaultOneRate;
        public void setDefaultOneRate(DBBoolean value) => _defaultOneRate = value ?? DBBoolean.UNSET;

        public string getSmartPostHubId() => _smartPostHubId;
        public void setSmartPostHubId(string value) => _smartPostHubId = value;

        public SmartPostAncillaryEndorsement getSmartPostAncillaryEndorsement() => _smartPostAncillaryEndorsement;

        /// <summary>Takes the endorsement by its name; any other text clears it.</summary>
        public void setSmartPostAncillaryEndorsement(string name) =>
            _smartPostAncillaryEndorsement = SmartPostAncillaryEndorsement.fromName(name);

        public string getThirdPartyAccount() => _thirdPartyAccount;
        public void setThirdPartyAccount(string value) => _thirdPartyAccount = value;

        public DBString getThirdPartyCountry() => _thirdPartyCountry;
        public void setThirdPartyCountry(string value) => _thirdPartyCountry = DBString.of(value);

        public bool isUseThirdPartyBilling() => _useThirdPartyBilling;
        public void setUseThirdPartyBilling(bool value) => _useThirdPartyBilling = value;

        public bool isTestMode() => _testMode;
        public void setTestMode(bool value) => _testMode = value;
    }
}
