/*
 * Builds, once per process, a catalogue of FedEx-related field descriptions. Each public static
 * field constructs a FieldDescription from a description supplied by FedExOrder,
 * OrderFieldDescriptions, FedExOrderBox or FedExOrderBoxFieldDescriptions. Fields typed on Order
 * describe whole-order settings; the nested Box class holds the per-box (OrderBox) settings, most
 * of them hazardous-materials detail. Several order entries are built from a static description
 * through a copy, setParent(null), build chain rather than used as supplied. The class keeps no
 * mutable state, so callers only read these fields; no field's initializer reads another, so the
 * declaration order carries no dependency.
 */
using com.nortetor.cordage.data;
using com.nortetor.cordage.fedex;
using com.nortetor.cordage.orders;
using com.nortetor.orders;

namespace ReadyShipper.Model.FieldDescriptions {
    using Order = com.nortetor.cordage.orders.Order;

    /// <summary>
    /// Provides static objects that store FieldDescription objects.  This class pertains specifically to the FedEx
    /// carrier.
    /// </summary>
    public static class FedExFieldDescriptions {
        /// <summary>
        /// The runtime runs these initializers in textual order, no later than the first read of
        /// any field of this class. If any factory call throws, the runtime raises a
        /// TypeInitializationException, and every later access to the class fails the same way. A
        /// failing entry therefore breaks all the others, not just itself.
        /// </summary>
        public static readonly FieldDescription<Order> ReferenceType = new FieldDescription<Order>(FedExOrder.getReferenceTypeFieldDescription());
        public static readonly FieldDescription<Order> ReferenceValue = new FieldDescription<Order>(FedExOrder.getReferenceValueFieldDescription());
        public static readonly FieldDescription<Order> DropOffType = new FieldDescription<Order>(FedExOrder.getDropOffTypeFieldDescription());
        public static readonly FieldDescription<Order> ShippingChargesPayor = new FieldDescription<Order>(FedExOrder.getShippingChargesPayorFieldDescription());
        /// <summary>
        /// Here a static field is read directly, where its neighbours call getters; it is passed as
        /// is, with no copy or setParent step.
        /// </summary>
        public static readonly FieldDescription<Order> RecipientAccountNumber = new FieldDescription<Order>(FedExOrder.recipientAccountNumberFieldDescription);
        /// <summary>
        /// The casing differs between this name and CODRecipientTaxID below; callers must use each
        /// spelling exactly as declared.
        /// </summary>
        public static readonly FieldDescription<Order> CodRecipientTaxIdType = new FieldDescription<Order>(FedExOrder.getCodRecipientTaxIdTypeFieldDescription());
        public static readonly FieldDescription<Order> CODRecipientTaxID = new FieldDescription<Order>(FedExOrder.getCodRecipientTaxIdFieldDescription());
        /// <summary>
        /// The three dangerous-goods entries are order-level flags, separate from the
        /// hazardous-materials detail kept per box in the nested Box class.
        /// </summary>
        public static readonly FieldDescription<Order> Alcohol = new FieldDescription<Order>(FedExOrder.getAlcoholFieldDescription());
        public static readonly FieldDescription<Order> DangerousGoods = new FieldDescription<Order>(FedExOrder.getDangerousGoodsFieldDescription());
        public static readonly FieldDescription<Order> DangerousGoodsAccessible = new FieldDescription<Order>(FedExOrder.getDangerousGoodsAccessibleFieldDescription());
        public static readonly FieldDescription<Order> DangerousGoodsCargoAircraftOnly = new FieldDescription<Order>(FedExOrder.getDangerousGoodsCargoAircraftOnlyFieldDescription());
        /// <summary>
        /// This top-level hold-at-location entry is used as its getter returns it; only the detail
        /// entries after the comment below have their parent cleared.
        /// </summary>
        public static readonly FieldDescription<Order> HoldAtFedexLocation = new FieldDescription<Order>(FedExOrder.getHoldAtLocationFieldDescription());
        // go to the HAL parent, which has the same FedExOrder, but has a NULL parent, which means when you get and set the value for the child propertyies
        // you will get and set them on the original HAL.
        public static readonly FieldDescription<Order> HoldAtFedexLocationCompany = new FieldDescription<Order>(FedExOrder.halCompanyFieldDescription.copy().setParent(null).build());
        /// <summary>
        /// Every hal detail entry repeats the same copy, setParent(null), build chain. A new
        /// hold-at-location detail field needs that chain too if it is to read and write like its
        /// siblings, as the comment above describes.
        /// </summary>
        public static readonly FieldDescription<Order> HoldAtFedexLocationNameFirst = new FieldDescription<Order>(FedExOrder.halFirstNameFieldDescription.copy().setParent(null).build());
        public static readonly FieldDescription<Order> HoldAtFedexLocationNameLast = new FieldDescription<Order>(FedExOrder.halLastNameFieldDescription.copy().setParent(null).build());
        public static readonly FieldDescription<Order> HoldAtFedexLocationContactPhone = new FieldDescription<Order>(FedExOrder.halContactPhoneFieldDescription.copy().setParent(null).build());
        public static readonly FieldDescription<Order> HoldAtFedexLocationAddress = new FieldDescription<Order>(FedExOrder.halAddressFieldDescription.copy().setParent(null).build());
        public static readonly FieldDescription<Order> HoldAtFedexLocationCity = new FieldDescription<Order>(FedExOrder.halCityFieldDescription.copy().setParent(null).build());
        public static readonly FieldDescription<Order> HoldAtFedexLocationState = new FieldDescription<Order>(FedExOrder.halStateFieldDescription.copy().setParent(null).build());
        public static readonly FieldDescription<Order> HoldAtFedexLocationZip = new FieldDescription<Order>(FedExOrder.halZipFieldDescription.copy().setParent(null).build());
        public static readonly FieldDescription<Order> HoldAtFedexLocationCountry = new FieldDescription<Order>(FedExOrder.halCountryFieldDescription.copy().setParent(null).build());
        /// <summary>
        /// This is the location's own phone, built from halPhoneFieldDescription. It is separate
        /// from the ContactPhone entry, which comes from halContactPhoneFieldDescription.
        /// </summary>
        public static readonly FieldDescription<Order> HoldAtFedexLocationLocationPhone = new FieldDescription<Order>(FedExOrder.halPhoneFieldDescription.copy().setParent(null).build());
        public static readonly FieldDescription<Order> InsideDelivery = new FieldDescription<Order>(FedExOrder.getInsideDeliveryFieldDescription());
        /// <summary>
        /// From here through the documents-of-no-commercial-value entry, every name carries the
        /// International prefix. Most descriptions come from FedExOrder, while a few are built from
        /// OrderFieldDescriptions or from a parent-cleared static description.
        /// </summary>
        public static readonly FieldDescription<Order> International = new FieldDescription<Order>(FedExOrder.getInternationalDetailFieldDescription());
        public static readonly FieldDescription<Order> InternationalBroker = new FieldDescription<Order>(FedExOrder.getBrokerFieldDescription());
        public static readonly FieldDescription<Order> InternationalBrokerAccountNumber = new FieldDescription<Order>(FedExOrder.getBrokerAccountFieldDescription());
        public static readonly FieldDescription<Order> InternationalBrokerTaxID = new FieldDescription<Order>(FedExOrder.getBrokerTaxIdFieldDescription());
        public static readonly FieldDescription<Order> InternationalBrokerTaxIDType = new FieldDescription<Order>(FedExOrder.getBrokerTaxIdTypeFieldDescription());
        /// <summary>
        /// The shipper tax ID is used as its getter returns it, while its type entry on the next
        /// line is built with the parent cleared. A change to one of this pair does not carry over
        /// to the other.
        /// </summary>
        public static readonly FieldDescription<Order> InternationalShipperTaxID = new FieldDescription<Order>(FedExOrder.getShipperTaxIdFieldDescription());
        public static readonly FieldDescription<Order> InternationalShipperTaxIDType = new FieldDescription<Order>(FedExOrder.shipperTaxIdTypeFieldDescription.copy().setParent(null).build());
        /// <summary>
        /// The recipient tax ID and type, and the customs ID type, all use the parent-cleared
        /// construction, like the hold-at-location details. The customs ID entry after them uses a
        /// plain getter.
        /// </summary>
        public static readonly FieldDescription<Order> InternationalRecipientTaxID = new FieldDescription<Order>(FedExOrder.recipientTaxIdFieldDescription.copy().setParent(null).build());
        public static readonly FieldDescription<Order> InternationalRecipientTaxIDType = new FieldDescription<Order>(FedExOrder.recipientTaxIdTypeFieldDescription.copy().setParent(null).build());
        public static readonly FieldDescription<Order> InternationalRecipientCustomsIDType = new FieldDescription<Order>(FedExOrder.recipientCustomsIdTypeFieldDescription.copy().setParent(null).build());
        public static readonly FieldDescription<Order> InternationalRecipientCustomsID = new FieldDescription<Order>(FedExOrder.getRecipientCustomsIdFieldDescription());
        public static readonly FieldDescription<Order> InternationalImporterAccountNumber = new FieldDescription<Order>(FedExOrder.getImporterAccountFieldDescription());
        /// <summary>
        /// The importer tax ID and its type come from OrderFieldDescriptions, not FedExOrder,
        /// unlike the importer account number just above.
        /// </summary>
        public static readonly FieldDescription<Order> InternationalImporterTaxID = new FieldDescription<Order>(OrderFieldDescriptions.getImporterTaxIdFieldDescription());
        public static readonly FieldDescription<Order> InternationalImporterTaxIDType = new FieldDescription<Order>(OrderFieldDescriptions.getImporterTaxIdTypeFieldDescription());
        /// <summary>
        /// The duties payor is built from dutiesPaymentOptionFieldDescription with its parent
        /// cleared, so its public name and its source name differ.
        /// </summary>
        public static readonly FieldDescription<Order> InternationalDutiesPayor = new FieldDescription<Order>(FedExOrder.dutiesPaymentOptionFieldDescription.copy().setParent(null).build());
        /// <summary>
        /// The freight entry is followed by three freight details (packing list, load and count,
        /// booking confirmation), all taken directly from FedExOrder getters.
        /// </summary>
        public static readonly FieldDescription<Order> InternationalFreight = new FieldDescription<Order>(FedExOrder.getFreightFieldDescription());
        public static readonly FieldDescription<Order> InternationalFreightPackingListEnclosed = new FieldDescription<Order>(FedExOrder.getPackingListEnclosedFieldDescription());
        public static readonly FieldDescription<Order> InternationalFreightShippersLoadAndCount = new FieldDescription<Order>(FedExOrder.getLoadAndCountFieldDescription());
        public static readonly FieldDescription<Order> InternationalFreightBookingConfirmationNumber = new FieldDescription<Order>(FedExOrder.getBookingConfirmationFieldDescription());
        /// <summary>
        /// Insurance charges come from OrderFieldDescriptions even though they sit among the
        /// FedExOrder-based international entries.
        /// </summary>
        public static readonly FieldDescription<Order> InternationalInsuranceCharges = new FieldDescription<Order>(OrderFieldDescriptions.getInsuranceChargesFieldDescription());
        /// <summary>
        /// The commercial invoice entry comes from FedExOrder. Of its four detail entries that
        /// follow, three come from OrderFieldDescriptions and one from a parent-cleared FedExOrder
        /// description.
        /// </summary>
        public static readonly FieldDescription<Order> InternationalCommercialInvoice = new FieldDescription<Order>(FedExOrder.getCommercialInvoiceFieldDescription());
        /// <summary>
        /// The invoice content type is built from purposeFieldDescription with its parent cleared,
        /// the only invoice detail built that way.
        /// </summary>
        public static readonly FieldDescription<Order> InternationalCommercialInvoiceContentType = new FieldDescription<Order>(FedExOrder.purposeFieldDescription.copy().setParent(null).build());
        public static readonly FieldDescription<Order> InternationalCommercialInvoiceTermsOfSale = new FieldDescription<Order>(OrderFieldDescriptions.getTermsOfSaleFieldDescription());
        public static readonly FieldDescription<Order> InternationalCommercialInvoiceFreightCharge = new FieldDescription<Order>(OrderFieldDescriptions.getFreightChargeFieldDescription());
        public static readonly FieldDescription<Order> InternationalCommercialInvoiceTaxesMiscCharge = new FieldDescription<Order>(OrderFieldDescriptions.getTaxesOrMiscChargeFieldDescription());
        /// <summary>
        /// The NAFTA certificate entry is taken from OrderFieldDescriptions, as is the later
        /// certificate-of-origin entry.
        /// </summary>
        public static readonly FieldDescription<Order> InternationalNaftaCertificateOfOrigin = new FieldDescription<Order>(OrderFieldDescriptions.getNaftaFieldDescription());
        /// <summary>
        /// The export license flag comes from FedExOrder. Its number and date come from two
        /// different sources: a getter in OrderFieldDescriptions and a parent-cleared FedExOrder
        /// static description.
        /// </summary>
        public static readonly FieldDescription<Order> InternationalExportLicense = new FieldDescription<Order>(FedExOrder.getExportLicenseFieldDescription());
        /// <summary>
        /// The export license number is backed by the getSEDLicenseNumberFieldDescription getter,
        /// so its public name and its source name differ.
        /// </summary>
        public static readonly FieldDescription<Order> InternationalExportLicenseNumber = new FieldDescription<Order>(OrderFieldDescriptions.getSEDLicenseNumberFieldDescription());
        /// <summary>
        /// Like the other parent-cleared entries, the date is built from a static description
        /// rather than a getter.
        /// </summary>
        public static readonly FieldDescription<Order> InternationalExportLicenseDate = new FieldDescription<Order>(FedExOrder.exportLicenseDateFieldDescription.copy().setParent(null).build());
        /// <summary>
        /// The three B13A entries all use FedExOrder getters directly, with no parent changes.
        /// </summary>
        public static readonly FieldDescription<Order> InternationalB13AFormFillingOption = new FieldDescription<Order>(FedExOrder.getB13AFillingOptionFieldDescription());
        public static readonly FieldDescription<Order> InternationalB13AFormStatementData = new FieldDescription<Order>(FedExOrder.getB13AStatementDataFieldDescription());
        public static readonly FieldDescription<Order> InternationalB13AFormPermitNumber = new FieldDescription<Order>(FedExOrder.getB13APermitNumberFieldDescription());
        public static readonly FieldDescription<Order> InternationalCertificateOfOrigin = new FieldDescription<Order>(OrderFieldDescriptions.getCertificateOfOriginFieldDescription());
        /// <summary>
        /// The documents-of-no-commercial-value entry is backed by getDocumentsOnlyFieldDescription
        /// in OrderFieldDescriptions.
        /// </summary>
        public static readonly FieldDescription<Order> InternationalDocumentsOfNoCommercialValue = new FieldDescription<Order>(OrderFieldDescriptions.getDocumentsOnlyFieldDescription());
        /// <summary>
        /// This entry and the Saturday entries below have no International prefix, though they sit
        /// in the same flat list.
        /// </summary>
        public static readonly FieldDescription<Order> ElectronicTradeDocuments = new FieldDescription<Order>(FedExOrder.getElectronicTradeDocumentsFieldDescription());
        public static readonly FieldDescription<Order> SaturdayDelivery = new FieldDescription<Order>(FedExOrder.getSaturdayDeliveryFieldDescription());
        public static readonly FieldDescription<Order> SaturdayPickup = new FieldDescription<Order>(FedExOrder.getSaturdayPickupFieldDescription());
        /// <summary>
        /// Return and the RMA reason entry read static fields on OrderFieldDescriptions, and the
        /// email label entry between them reads one on FedExOrder. All three are passed as is,
        /// without the copy and setParent chain.
        /// </summary>
        public static readonly FieldDescription<Order> Return = new FieldDescription<Order>(OrderFieldDescriptions.returnFieldDescription);
        public static readonly FieldDescription<Order> EmailLabel = new FieldDescription<Order>(FedExOrder.emailLabelFieldDescription);
        public static readonly FieldDescription<Order> RMAReason = new FieldDescription<Order>(OrderFieldDescriptions.rmaReasonFieldDescription);
        /// <summary>
        /// All four notification entries come from OrderFieldDescriptions getters, so any order
        /// description they point to is the same one the generic order code uses.
        /// </summary>
        public static readonly FieldDescription<Order> EmailNotificationsNotifyRecipient = new FieldDescription<Order>(OrderFieldDescriptions.getNotifyRecipientFieldDescription());
        public static readonly FieldDescription<Order> EmailNotificationsNotifyShipper = new FieldDescription<Order>(OrderFieldDescriptions.getNotifyShipperFieldDescription());
        public static readonly FieldDescription<Order> EmailNotificationsNotifyBroker = new FieldDescription<Order>(OrderFieldDescriptions.getNotifyBrokerFieldDescription());
        public static readonly FieldDescription<Order> EmailNotificationsNotifyOtherEmail = new FieldDescription<Order>(OrderFieldDescriptions.getNotifyEmailFieldDescription());

        /// <summary>
        /// These are per-box descriptions typed on OrderBox rather than Order. As a nested static
        /// class, Box has its own type initializer, so reading an outer field does not force these
        /// to be built, and reading one of these does not force the outer fields.
        /// </summary>
        public static class Box {
            /// <summary>
            /// Only the two SmartPost entries come from FedExOrderBox; every other Box entry below
            /// comes from FedExOrderBoxFieldDescriptions.
            /// </summary>
            public static readonly FieldDescription<OrderBox> SmartPostAncillaryEndorsement = new FieldDescription<OrderBox>(FedExOrderBox.getSmartPostAncillaryEndorsementFieldDescription());
            public static readonly FieldDescription<OrderBox> SmartPostPickupCarrier = new FieldDescription<OrderBox>(FedExOrderBox.getSmartPostPickupCarrierFieldDescription());
            /// <summary>
            /// The hazardous-materials flag heads the group; the entries after it describe that
            /// material's ID, packing, naming, class, labelling, quantities, radioactivity,
            /// emergency contact and offeror.
            /// </summary>
            public static readonly FieldDescription<OrderBox> HazardousMaterials = new FieldDescription<OrderBox>(FedExOrderBoxFieldDescriptions.getHazardousMaterials());
            public static readonly FieldDescription<OrderBox> HazardousId = new FieldDescription<OrderBox>(FedExOrderBoxFieldDescriptions.getHazardousId());
            public static readonly FieldDescription<OrderBox> HazardousPackingGroup = new FieldDescription<OrderBox>(FedExOrderBoxFieldDescriptions.getHazardousPackingGroup());
            public static readonly FieldDescription<OrderBox> HazardousPackingInstructions = new FieldDescription<OrderBox>(FedExOrderBoxFieldDescriptions.getHazardousPackingInstructions());
            public static readonly FieldDescription<OrderBox> HazardousCargoAircraftOnly = new FieldDescription<OrderBox>(FedExOrderBoxFieldDescriptions.getHazardousCargoAircraftOnly());
            public static readonly FieldDescription<OrderBox> HazardousReportableQuantity = new FieldDescription<OrderBox>(FedExOrderBoxFieldDescriptions.getHazardousReportableQuantity());
            public static readonly FieldDescription<OrderBox> HazardousProperShippingName = new FieldDescription<OrderBox>(FedExOrderBoxFieldDescriptions.getHazardousProperShippingName());
            public static readonly FieldDescription<OrderBox> HazardousTechnicalName = new FieldDescription<OrderBox>(FedExOrderBoxFieldDescriptions.getHazardousTechnicalName());
            public static readonly FieldDescription<OrderBox> HazardousPercentage = new FieldDescription<OrderBox>(FedExOrderBoxFieldDescriptions.getHazardousPercentage());
            public static readonly FieldDescription<OrderBox> HazardousHazardClass = new FieldDescription<OrderBox>(FedExOrderBoxFieldDescriptions.getHazardousHazardClass());
            /// <summary>
            /// The subsidiary classes sit beside the single hazard class above, as a separate
            /// entry.
            /// </summary>
            public static readonly FieldDescription<OrderBox> HazardousSubsidiaryClasses = new FieldDescription<OrderBox>(FedExOrderBoxFieldDescriptions.getHazardousSubsidiaryClasses());
            public static readonly FieldDescription<OrderBox> HazardousLabelText = new FieldDescription<OrderBox>(FedExOrderBoxFieldDescriptions.getHazardousLabelText());
            /// <summary>
            /// The special-provisions and authorization entries are independent getters with no
            /// ordering tie to the label text entries around them.
            /// </summary>
            public static readonly FieldDescription<OrderBox> HazardousIncludeSpecialProvisions = new FieldDescription<OrderBox>(FedExOrderBoxFieldDescriptions.getHazardousIncludeSpecialProvisions());
            public static readonly FieldDescription<OrderBox> HazardousAuthorization = new FieldDescription<OrderBox>(FedExOrderBoxFieldDescriptions.getHazardousAuthorization());
            /// <summary>
            /// Quantity comes as three entries (amount, units, type), and the inner quantity
            /// repeats the same three. Code that reads one triplet usually needs all three to
            /// interpret the amount.
            /// </summary>
            public static readonly FieldDescription<OrderBox> HazardousQuantityAmount = new FieldDescription<OrderBox>(FedExOrderBoxFieldDescriptions.getHazardousQuantityAmount());
            public static readonly FieldDescription<OrderBox> HazardousQuantityUnits = new FieldDescription<OrderBox>(FedExOrderBoxFieldDescriptions.getHazardousQuantityUnits());
            public static readonly FieldDescription<OrderBox> HazardousQuantityType = new FieldDescription<OrderBox>(FedExOrderBoxFieldDescriptions.getHazardousQuantityType());
            public static readonly FieldDescription<OrderBox> HazardousInnerQuantityAmount = new FieldDescription<OrderBox>(FedExOrderBoxFieldDescriptions.getHazardousInnerQuantityAmount());
            public static readonly FieldDescription<OrderBox> HazardousInnerQuantityUnits = new FieldDescription<OrderBox>(FedExOrderBoxFieldDescriptions.getHazardousInnerQuantityUnits());
            public static readonly FieldDescription<OrderBox> HazardousInnerQuantityType = new FieldDescription<OrderBox>(FedExOrderBoxFieldDescriptions.getHazardousInnerQuantityType());
            /// <summary>
            /// The label-text option type sits apart from HazardousLabelText above, next to the
            /// customer-supplied label text entry.
            /// </summary>
            public static readonly FieldDescription<OrderBox> HazardousLabelTextOptionType = new FieldDescription<OrderBox>(FedExOrderBoxFieldDescriptions.getHazardousLabelTextOptionType());
            public static readonly FieldDescription<OrderBox> HazardousCustomerSuppliedLabelText = new FieldDescription<OrderBox>(FedExOrderBoxFieldDescriptions.getHazardousCustomerSuppliedLabelText());
            /// <summary>
            /// The radionuclide entries, through the chemical form, describe radioactive content:
            /// the nuclide, its activity and unit of measure, a reportable-quantity flag for
            /// excepted packaging, and its physical and chemical form.
            /// </summary>
            public static readonly FieldDescription<OrderBox> HazardousRadionuclide = new FieldDescription<OrderBox>(FedExOrderBoxFieldDescriptions.getHazardousRadionuclide());
            public static readonly FieldDescription<OrderBox> HazardousRadionuclideActivity = new FieldDescription<OrderBox>(FedExOrderBoxFieldDescriptions.getHazardousRadionuclideActivity());
            /// <summary>
            /// The radioactivity unit of measure comes from a separate getter from the activity
            /// value on the line above.
            /// </summary>
            public static readonly FieldDescription<OrderBox> HazardousRadioactivityUnitOfMeasure = new FieldDescription<OrderBox>(FedExOrderBoxFieldDescriptions.getHazardousRadioactivityUnitOfMeasure());
            public static readonly FieldDescription<OrderBox> HazardousRadionuclideExceptedPackagingIsReportableQuantity = new FieldDescription<OrderBox>(FedExOrderBoxFieldDescriptions.getHazardousRadionuclideExceptedPackagingIsReportableQuantity());
            public static readonly FieldDescription<OrderBox> HazardousRadionuclidePhysicalForm = new FieldDescription<OrderBox>(FedExOrderBoxFieldDescriptions.getHazardousRadionuclidePhysicalForm());
            public static readonly FieldDescription<OrderBox> HazardousRadionuclideChemicalForm = new FieldDescription<OrderBox>(FedExOrderBoxFieldDescriptions.getHazardousRadionuclideChemicalForm());
            /// <summary>
            /// The emergency contact number and the offeror close the box-level hazardous group;
            /// both come from FedExOrderBoxFieldDescriptions, like the other hazardous entries.
            /// </summary>
            public static readonly FieldDescription<OrderBox> HazardousEmergencyContactNumber = new FieldDescription<OrderBox>(FedExOrderBoxFieldDescriptions.getHazardousEmergencyContactNumber());
            public static readonly FieldDescription<OrderBox> HazardousOfferor = new FieldDescription<OrderBox>(FedExOrderBoxFieldDescriptions.getHazardousOfferor());
        }
    }
}
