// Stand-in for the shipping engine (com.nortetor.*): a Pitney Bowes postage account and its settings, stored as set.
using com.nortetor.cordage.plugins;

namespace com.nortetor.cordage.pitneybowes.shippingmodule
{
    public class PitneyBowesAccount : ShipperPostageAccount
    {
        private string _defaultPackageType;
        private bool _addOrdersToManifest;
        private bool _deliveryConfirmation;
        private bool _strictAddressValidation;
        private bool _testMode;

        public PitneyBowesAccount(PitneyBowesShipModule module) : base(module)
        {
        }

        public new PitneyBowesShipModule getModule() => (PitneyBowesShipModule)base.getModule();
        public new PitneyBowesShipModule getShipModule() => (PitneyBowesShipModule)base.getShipModule();

        public string getDefaultPackageType() => _defaultPackageType;
        public void setDefaultPackageType(string packageType) => _defaultPackageType = packageType;
        public bool isAddOrdersToManifest() => _addOrdersToManifest;
        public void setAddOrdersToManifest(bool add) => _addOrdersToManifest = add;
        public bool isDeliveryConfirmation() => _deliveryConfirmation;
        public void setDeliveryConfirmation(bool deliveryConfirmation) => _deliveryConfirmation = deliveryConfirmation;
        public bool isStrictAddressValidation() => _strictAddressValidation;
        public void setStrictAddressValidation(bool strict) => _strictAddressValidation = strict;
        public bool isTestMode() => _testMode;
        public void setTestMode(bool testMode) => _testMode = testMode;

        /// <summary>Whether the account works against the carrier's sandbox service; the stand-in reaches neither service.</summary>
        public void setTestEnvironment(bool testEnvironment)
        {
        }
    }
}
