// Stand-in for the shipping engine (com.nortetor.*): the FedEx options of an order, as field descriptions, and its duties payment options.
using com.nortetor.cordage.data;

namespace com.nortetor.cordage.fedex
{
    public class FedExOrder
    {
        private static readonly FieldDescription alcohol = new FieldDescription("alcohol");
        private static readonly FieldDescription b13AFillingOption = new FieldDescription("b13AFillingOption");
        private static readonly FieldDescription b13APermitNumber = new FieldDescription("b13APermitNumber");
        private static readonly FieldDescription b13AStatementData = new FieldDescription("b13AStatementData");
        private static readonly FieldDescription bookingConfirmation = new FieldDescription("bookingConfirmation");
        private static readonly FieldDescription brokerAccount = new FieldDescription("brokerAccount");
        private static readonly FieldDescription broker = new FieldDescription("broker");
        private static readonly FieldDescription brokerTaxId = new FieldDescription("brokerTaxId");
        private static readonly FieldDescription brokerTaxIdType = new FieldDescription("brokerTaxIdType");
        private static readonly FieldDescription codRecipientTaxId = new FieldDescription("codRecipientTaxId");
        private static readonly FieldDescription codRecipientTaxIdType = new FieldDescription("codRecipientTaxIdType");
        private static readonly FieldDescription commercialInvoice = new FieldDescription("commercialInvoice");
        private static readonly FieldDescription dangerousGoodsAccessible = new FieldDescription("dangerousGoodsAccessible");
        private static readonly FieldDescription dangerousGoodsCargoAircraftOnly = new FieldDescription("dangerousGoodsCargoAircraftOnly");
        private static readonly FieldDescription dangerousGoods = new FieldDescription("dangerousGoods");
        private static readonly FieldDescription dropOffType = new FieldDescription("dropOffType");
        private static readonly FieldDescription electronicTradeDocuments = new FieldDescription("electronicTradeDocuments");
        private static readonly FieldDescription exportLicense = new FieldDescription("exportLicense");
        private static readonly FieldDescription freight = new FieldDescription("freight");
        private static readonly FieldDescription holdAtLocation = new FieldDescription("holdAtLocation");
        private static readonly FieldDescription importerAccount = new FieldDescription("importerAccount");
        private static readonly FieldDescription insideDelivery = new FieldDescription("insideDelivery");
        private static readonly FieldDescription internationalDetail = new FieldDescription("internationalDetail");
        private static readonly FieldDescription loadAndCount = new FieldDescription("loadAndCount");
        private static readonly FieldDescription packingListEnclosed = new FieldDescription("packingListEnclosed");
        private static readonly FieldDescription recipientCustomsId = new FieldDescription("recipientCustomsId");
        private static readonly FieldDescription referenceType = new FieldDescription("referenceType");
        private static readonly FieldDescription referenceValue = new FieldDescription("referenceValue");
        private static readonly FieldDescription saturdayDelivery = new FieldDescription("saturdayDelivery");
        private static readonly FieldDescription saturdayPickup = new FieldDescription("saturdayPickup");
        private static readonly FieldDescription shipperTaxId = new FieldDescription("shipperTaxId");
        private static readonly FieldDescription shippingChargesPayor = new FieldDescription("shippingChargesPayor");

        public static readonly FieldDescription emailLabelFieldDescription = new FieldDescription("emailLabel");
        public static readonly FieldDescription recipientAccountNumberFieldDescription = new FieldDescription("recipientAccountNumber");
        public static readonly FieldDescription halCompanyFieldDescription = new FieldDescription("halCompany", holdAtLocation);
        public static readonly FieldDescription halFirstNameFieldDescription = new FieldDescription("halFirstName", holdAtLocation);
        public static readonly FieldDescription halLastNameFieldDescription = new FieldDescription("halLastName", holdAtLocation);
        public static readonly FieldDescription halContactPhoneFieldDescription = new FieldDescription("halContactPhone", holdAtLocation);
        public static readonly FieldDescription halAddressFieldDescription = new FieldDescription("halAddress", holdAtLocation);
        public static readonly FieldDescription halCityFieldDescription = new FieldDescription("halCity", holdAtLocation);
        public static readonly FieldDescription halStateFieldDescription = new FieldDescription("halState", holdAtLocation);
        public static readonly FieldDescription halZipFieldDescription = new FieldDescription("halZip", holdAtLocation);
        public static readonly FieldDescription halCountryFieldDescription = new FieldDescription("halCountry", holdAtLocation);
        public static readonly FieldDescription halPhoneFieldDescription = new FieldDescription("halPhone", holdAtLocation);
        public static readonly FieldDescription shipperTaxIdTypeFieldDescription = new FieldDescription("shipperTaxIdType", shipperTaxId);
        public static readonly FieldDescription recipientTaxIdFieldDescription = new FieldDescription("recipientTaxId", internationalDetail);
        public static readonly FieldDescription recipientTaxIdTypeFieldDescription = new FieldDescription("recipientTaxIdType", internationalDetail);
        public static readonly FieldDescription recipientCustomsIdTypeFieldDescription = new FieldDescription("recipientCustomsIdType", recipientCustomsId);
        public static readonly FieldDescription dutiesPaymentOptionFieldDescription = new FieldDescription("dutiesPaymentOption", internationalDetail);
        public static readonly FieldDescription purposeFieldDescription = new FieldDescription("purpose", commercialInvoice);
        public static readonly FieldDescription exportLicenseDateFieldDescription = new FieldDescription("exportLicenseDate", exportLicense);

        public static FieldDescription getAlcoholFieldDescription() => alcohol;

        public static FieldDescription getB13AFillingOptionFieldDescription() => b13AFillingOption;

        public static FieldDescription getB13APermitNumberFieldDescription() => b13APermitNumber;

        public static FieldDescription getB13AStatementDataFieldDescription() => b13AStatementData;

        public static FieldDescription getBookingConfirmationFieldDescription() => bookingConfirmation;

        public static FieldDescription getBrokerAccountFieldDescription() => brokerAccount;

        public static FieldDescription getBrokerFieldDescription() => broker;

        public static FieldDescription getBrokerTaxIdFieldDescription() => brokerTaxId;

        public static FieldDescription getBrokerTaxIdTypeFieldDescription() => brokerTaxIdType;

        public static FieldDescription getCodRecipientTaxIdFieldDescription() => codRecipientTaxId;

        public static FieldDescription getCodRecipientTaxIdTypeFieldDescription() => codRecipientTaxIdType;

        public static FieldDescription getCommercialInvoiceFieldDescription() => commercialInvoice;

        public static FieldDescription getDangerousGoodsAccessibleFieldDescription() => dangerousGoodsAccessible;

        public static FieldDescription getDangerousGoodsCargoAircraftOnlyFieldDescription() => dangerousGoodsCargoAircraftOnly;

        public static FieldDescription getDangerousGoodsFieldDescription() => dangerousGoods;

        public static FieldDescription getDropOffTypeFieldDescription() => dropOffType;

        public static FieldDescription getElectronicTradeDocumentsFieldDescription() => electronicTradeDocuments;

        public static FieldDescription getExportLicenseFieldDescription() => exportLicense;

        public static FieldDescription getFreightFieldDescription() => freight;

        public static FieldDescription getHoldAtLocationFieldDescription() => holdAtLocation;

        public static FieldDescription getImporterAccountFieldDescription() => importerAccount;

        public static FieldDescription getInsideDeliveryFieldDescription() => insideDelivery;

        public static FieldDescription getInternationalDetailFieldDescription() => internationalDetail;

        public static FieldDescription getLoadAndCountFieldDescription() => loadAndCount;

        public static FieldDescription getPackingListEnclosedFieldDescription() => packingListEnclosed;

        public static FieldDescription getRecipientCustomsIdFieldDescription() => recipientCustomsId;

        public static FieldDescription getReferenceTypeFieldDescription() => referenceType;

        public static FieldDescription getReferenceValueFieldDescription() => referenceValue;

        public static FieldDescription getSaturdayDeliveryFieldDescription() => saturdayDelivery;

        public static FieldDescription getSaturdayPickupFieldDescription() => saturdayPickup;

        public static FieldDescription getShipperTaxIdFieldDescription() => shipperTaxId;

        public static FieldDescription getShippingChargesPayorFieldDescription() => shippingChargesPayor;

        public sealed class PaymentOption
        {
            public static readonly PaymentOption SENDER = new PaymentOption("SENDER");
            public static readonly PaymentOption RECIPIENT = new PaymentOption("RECIPIENT");
            public static readonly PaymentOption THIRD_PARTY = new PaymentOption("THIRD_PARTY");

            private readonly string _name;

            private PaymentOption(string name)
            {
                _name = name;
            }

            public static PaymentOption[] values() => new[] { SENDER, RECIPIENT, THIRD_PARTY };

            public override string ToString() => _name;
        }
    }
}
