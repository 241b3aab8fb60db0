// Stand-in for the shipping engine (com.nortetor.*): a Stamps.com account and its settings, stored as set.
using com.nortetor.cordage.plugins;
using com.nortetor.cordage.util.dbtypes;

namespace com.nortetor.cordage.stamps
{
    /// <summary>
    /// Holds each setting as it is set. The three java.lang.Boolean setters turn null into false,
    /// and setStealthPostage sets what isHiddenPostage reads. The notify flags and auto-buy amounts
    /// start UNSET, the plain bools false and the strings null.
    /// </summary>
    public class StampsAccount : ShipperPostageAccount
    {
        private string _meterNumber;
        private string _defaultPackageType;
        private string _customFormsFolder;
        private bool _strictAddressValidation;
        private bool _deliveryConfirmation;
        private bool _hiddenPostage;
        private bool _testMode;
        private bool _autoBuyPostageEnabled;
        private DBBoolean _shipNotifyRecipient = DBBoolean.UNSET;
        private DBBoolean _shipNotifyShipper = DBBoolean.UNSET;
        private DBBoolean _deliveryNotifyShipper = DBBoolean.UNSET;
        private DBMoney _autoBuyRepurchaseAmount = DBMoney.UNSET;
        private DBMoney _autoBuyTriggerAmount = DBMoney.UNSET;

        public StampsAccount(StampsShipModule module) : base(module)
        {
        }

        public string getMeterNumber() => _meterNumber;
        public void setMeterNumber(string value) => _meterNumber = value;

        public string getDefaultPackageType() => _defaultPackageType;
        public void setDefaultPackageType(string value) => _defaultPackageType = value;

        public string getCustomFormsFolder() => _customFormsFolder;
        public void setCustomFormsFolder(string value) => _customFormsFolder = value;

        public bool isStrictAddressValidation() => _strictAddressValidation;
        public void setStrictAddressValidation(java.lang.Boolean value) => _strictAddressValidation = value?.booleanValue() ?? false;

        public bool isDeliveryConfirmation() => _deliveryConfirmation;
        public void setDeliveryConfirmation(java.lang.Boolean value) => _deliveryConfirmation = value?.booleanValue() ?? false;

        public bool isHiddenPostage() => _hiddenPostage;
        public void setStealthPostage(java.lang.Boolean value) => _hiddenPostage = value?.booleanValue() ?? false;

        public bool isTestMode() => _testMode;
        public void setTestMode(bool value) => _testMode = value;

        public DBBoolean isShipNotifyRecipient() => _shipNotifyRecipient;
        public void setShipNotifyRecipient(DBBoolean value) => _shipNotifyRecipient = value;

        public DBBoolean isShipNotifyShipper() => _shipNotifyShipper;
        public void setShipNotifyShipper(DBBoolean value) => _shipNotifyShipper = value;

        public DBBoolean isDeliveryNotifyShipper() => _deliveryNotifyShipper;
        public void setDeliveryNotifyShipper(DBBoolean value) => _deliveryNotifyShipper = value;

        public bool isAutoBuyPostageEnabled() => _autoBuyPostageEnabled;
        public void setAutoBuyPostageEnabled(bool value) => _autoBuyPostageEnabled = value;

        public DBMoney getAutoBuyRepurchaseAmount() => _autoBuyRepurchaseAmount;
        public void setAutoBuyRepurchaseAmount(DBMoney value) => _autoBuyRepurchaseAmount = value;

        public DBMoney getAutoBuyTriggerAmount() => _autoBuyTriggerAmount;
        public void setAutoBuyTriggerAmount(DBMoney value) => _autoBuyTriggerAmount = value;

        /// <summary>Stamps.com tells whether the GlobalPost terms were accepted; the stand-in does not know: null.</summary>
        public java.lang.Boolean getGlobalPostTermsAccepted() => null;
    }
}
