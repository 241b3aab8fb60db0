// Stand-in for the shipping engine (com.nortetor.*): the UPS options of an order (UPS, UPS SurePost, Mail Innovations), as field descriptions, with the carrier's published choices.
using com.nortetor.cordage.data;

namespace com.nortetor.cordage.legacyupsonline
{
    public class UPSOrder
    {
        // The reasons for export that UPS prints on the commercial invoice.
        private static readonly FieldDescription commercialInvoiceContentType = new FieldDescription("commercialInvoiceContentType", null,
            "Sale", "Gift", "Sample", "Return", "Repair", "Intercompany Data");
        // Who files the Electronic Export Information (EEI, formerly the SED).
        private static readonly FieldDescription sedFilingOption = new FieldDescription("sedFilingOption", null,
            "Shipper Filed", "AES Direct", "UPS Filed");
        private static readonly FieldDescription sedInBondCode = new FieldDescription("sedInBondCode", null,
            "Not in bond",
            "Warehouse withdrawal for immediate exportation",
            "Warehouse withdrawal for transportation and exportation",
            "Transportation and exportation",
            "Immediate exportation",
            "Immediate exportation from a foreign trade zone",
            "Transportation and exportation from a foreign trade zone");
        // No licence required, or the symbol of the export licence exception (Export Administration Regulations, part 740).
        private static readonly FieldDescription sedLicenseExceptionCode = new FieldDescription("sedLicenseExceptionCode", null,
            "NLR", "LVS", "GBS", "CIV", "TSR", "TMP", "RPL", "GOV", "GFT", "TSU", "BAG", "AVS", "APR", "AGR", "ENC", "STA");
        private static readonly FieldDescription onCallPickupEarliestTimeReady = new FieldDescription("onCallPickupEarliestTimeReady");
        private static readonly FieldDescription onCallPickupLatestTimeReady = new FieldDescription("onCallPickupLatestTimeReady");
        private static readonly FieldDescription onCallPickupLocation = new FieldDescription("onCallPickupLocation");
        private static readonly FieldDescription onCallPickupSuiteOrRoom = new FieldDescription("onCallPickupSuiteOrRoom");
        private static readonly FieldDescription onCallPickupFloor = new FieldDescription("onCallPickupFloor");
        private static readonly FieldDescription onCallPickupContactName = new FieldDescription("onCallPickupContactName");
        private static readonly FieldDescription onCallPickupContactPhone = new FieldDescription("onCallPickupContactPhone");
        private static readonly FieldDescription saturdayDelivery = new FieldDescription("saturdayDelivery");
        private static readonly FieldDescription quantumViewOverride = new FieldDescription("quantumViewOverride");
        private static readonly FieldDescription quantumViewNotificationEmails = new FieldDescription("quantumViewNotificationEmails");

        public static FieldDescription getCommercialInvoiceContentTypeFieldDescription() => commercialInvoiceContentType;

        public static FieldDescription getSedFilingOptionFieldDescription() => sedFilingOption;

        public static FieldDescription getSedInBondCodeFieldDescription() => sedInBondCode;

        public static FieldDescription getSedLicenseExceptionCodeFieldDescription() => sedLicenseExceptionCode;

        public static FieldDescription getOnCallPickupEarliestTimeReadyFieldDescription() => onCallPickupEarliestTimeReady;

        public static FieldDescription getOnCallPickupLatestTimeReadyFieldDescription() => onCallPickupLatestTimeReady;

        public static FieldDescription getOnCallPickupLocationFieldDescription() => onCallPickupLocation;

        public static FieldDescription getOnCallPickupSuiteOrRoomFieldDescription() => onCallPickupSuiteOrRoom;

        public static FieldDescription getOnCallPickupFloorFieldDescription() => onCallPickupFloor;

        public static FieldDescription getOnCallPickupContactNameFieldDescription() => onCallPickupContactName;

        public static FieldDescription getOnCallPickupContactPhoneFieldDescription() => onCallPickupContactPhone;

        public static FieldDescription getSaturdayDeliveryFieldDescription() => saturdayDelivery;

        public static FieldDescription getQuantumViewOverrideFieldDescription() => quantumViewOverride;

        public static FieldDescription getQuantumViewNotificationEmailsFieldDescription() => quantumViewNotificationEmails;
    }
}
