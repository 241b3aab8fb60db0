// Stand-in for the shipping engine (com.nortetor.*): an EasyPost account: API keys, carrier account ids and postage refill settings.
using com.nortetor.cordage.plugins;
using com.nortetor.cordage.registration.accounts;
using com.nortetor.cordage.util.dbtypes;

namespace com.nortetor.cordage.easypost
{
    public class EasyPostAccount : ShipperPostageAccount
    {
        private bool testMode;
        private bool advanceAddressValidation;
        private string productionApiKey;
        private string testApiKey;
        private string fedExCarrierAccountId;
        private string fedExSmartPostCarrierAccountId;
        private string fedExCrossBorderCarrierAccountId;
        private string uspsCarrierAccountId;
        private string canadaPostCarrierAccountId;
        private string upsCarrierAccountId;
        private string upsSurePostCarrierAccountId;
        private bool importOfRecordEnabled;
        private readonly ImporterOfRecordAddress importerOfRecordAddress = new ImporterOfRecordAddress();
        private ZplLabelFormatMode zplLabelFormatMode;
        private DBMoney rechargeThreshold = DBMoney.UNSET;
        private DBBoolean rechargeOn = DBBoolean.UNSET;

        public EasyPostAccount(ShippingModule module) : base(module)
        {
        }

        public bool isTestMode() => testMode;
        public void setTestMode(bool value) => testMode = value;
        public bool isAdvanceAddressValidation() => advanceAddressValidation;
        public void setAdvanceAddressValidation(bool value) => advanceAddressValidation = value;
        public string getProductionApiKey() => productionApiKey;
        public void setProductionApiKey(string value) => productionApiKey = value;
        public string getTestApiKey() => testApiKey;
        public void setTestApiKey(string value) => testApiKey = value;
        public string getFedExCarrierAccountId() => fedExCarrierAccountId;
        public void setFedExCarrierAccountId(string value) => fedExCarrierAccountId = value;
        public string getFedExSmartPostCarrierAccountId() => fedExSmartPostCarrierAccountId;
        public void setFedExSmartPostCarrierAccountId(string value) => fedExSmartPostCarrierAccountId = value;
        public string getFedExCrossBorderCarrierAccountId() => fedExCrossBorderCarrierAccountId;
        public void setFedExCrossBorderCarrierAccountId(string value) => fedExCrossBorderCarrierAccountId = value;
        public string getUspsCarrierAccountId() => uspsCarrierAccountId;
        public void setUspsCarrierAccountId(string value) => uspsCarrierAccountId = value;
        public string getCanadaPostCarrierAccountId() => canadaPostCarrierAccountId;
        public void setCanadaPostCarrierAccountId(string value) => canadaPostCarrierAccountId = value;
        public string getUpsCarrierAccountId() => upsCarrierAccountId;
        public void setUpsCarrierAccountId(string value) => upsCarrierAccountId = value;
        public string getUpsSurePostCarrierAccountId() => upsSurePostCarrierAccountId;
        public void setUpsSurePostCarrierAccountId(string value) => upsSurePostCarrierAccountId = value;
        public bool isImportOfRecordEnabled() => importOfRecordEnabled;
        public void setImportOfRecordEnabled(bool value) => importOfRecordEnabled = value;
        /// <summary>The importer of record; the program fills this same object in.</summary>
        public ImporterOfRecordAddress getImporterOfRecordAddress() => importerOfRecordAddress;
        public ZplLabelFormatMode getZplLabelFormatMode() => zplLabelFormatMode;
        public void setZplLabelFormatMode(ZplLabelFormatMode value) => zplLabelFormatMode = value;
        public DBMoney getRechargeThreshold() => rechargeThreshold;
        public void setRechargeThreshold(DBMoney value) => rechargeThreshold = value ?? DBMoney.UNSET;
        public DBBoolean getRechargeOn() => rechargeOn;
        public void setRechargeOn(DBBoolean value) => rechargeOn = value ?? DBBoolean.UNSET;
    }
}
