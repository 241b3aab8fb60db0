// Stand-in for the shipping engine (com.nortetor.*): fields of an order, as field descriptions.
using com.nortetor.cordage.data;

namespace com.nortetor.orders
{
    public static class OrderFieldDescriptions
    {
        public static readonly FieldDescription ACCOUNT = new FieldDescription("account");
        public static readonly FieldDescription UPS_ACCOUNT = new FieldDescription("upsAccount");
        public static readonly FieldDescription returnFieldDescription = new FieldDescription("return");
        public static readonly FieldDescription rmaReasonFieldDescription = new FieldDescription("rmaReason");

        private static readonly FieldDescription certificateOfOrigin = new FieldDescription("certificateOfOrigin");
        private static readonly FieldDescription documentsOnly = new FieldDescription("documentsOnly");
        private static readonly FieldDescription freightCharge = new FieldDescription("freightCharge");
        private static readonly FieldDescription importerTaxId = new FieldDescription("importerTaxId");
        private static readonly FieldDescription importerTaxIdType = new FieldDescription("importerTaxIdType");
        private static readonly FieldDescription insuranceCharges = new FieldDescription("insuranceCharges");
        private static readonly FieldDescription nafta = new FieldDescription("nafta");
        private static readonly FieldDescription notifyBroker = new FieldDescription("notifyBroker");
        private static readonly FieldDescription notifyEmail = new FieldDescription("notifyEmail");
        private static readonly FieldDescription notifyRecipient = new FieldDescription("notifyRecipient");
        private static readonly FieldDescription notifyShipper = new FieldDescription("notifyShipper");
        private static readonly FieldDescription sedLicenseNumber = new FieldDescription("sedLicenseNumber");
        private static readonly FieldDescription taxesOrMiscCharge = new FieldDescription("taxesOrMiscCharge");
        private static readonly FieldDescription termsOfSale = new FieldDescription("termsOfSale");

        public static FieldDescription getCertificateOfOriginFieldDescription() => certificateOfOrigin;
        public static FieldDescription getDocumentsOnlyFieldDescription() => documentsOnly;
        public static FieldDescription getFreightChargeFieldDescription() => freightCharge;
        public static FieldDescription getImporterTaxIdFieldDescription() => importerTaxId;
        public static FieldDescription getImporterTaxIdTypeFieldDescription() => importerTaxIdType;
        public static FieldDescription getInsuranceChargesFieldDescription() => insuranceCharges;
        public static FieldDescription getNaftaFieldDescription() => nafta;
        public static FieldDescription getNotifyBrokerFieldDescription() => notifyBroker;
        public static FieldDescription getNotifyEmailFieldDescription() => notifyEmail;
        public static FieldDescription getNotifyRecipientFieldDescription() => notifyRecipient;
        public static FieldDescription getNotifyShipperFieldDescription() => notifyShipper;
        public static FieldDescription getSEDLicenseNumberFieldDescription() => sedLicenseNumber;
        public static FieldDescription getTaxesOrMiscChargeFieldDescription() => taxesOrMiscCharge;
        public static FieldDescription getTermsOfSaleFieldDescription() => termsOfSale;
    }
}
