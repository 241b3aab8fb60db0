/*
 * Creates one FieldDescription for each carrier-specific order field, built from the engine's
 * static descriptor getters, and keeps each in a static readonly field, so every Order shares the
 * same instance. The Order static constructor registers most of these in its Methods dictionary by
 * passing the field itself. The two pickup ready-time fields are read and written through lambdas
 * in Order that convert between the engine's time of day and TimeSpan?.
 */
using com.nortetor.cordage.legacyupsonline;
using CordageOrder = com.nortetor.cordage.orders.Order;

namespace ReadyShipper.Model.FieldDescriptions
{
    /// <summary>
    /// The UPS fields of an order (UPS, UPS SurePost and Mail Innovations), created once and
    /// shared, like FedExFieldDescriptions.
    /// </summary>
    public static class UpsFieldDescriptions
    {
        /// <summary>
        /// All of these are built together when the class is first used; one descriptor object per
        /// field serves every order, so nothing here is created per order.
        /// </summary>
        public static readonly FieldDescription<CordageOrder> InternationalCommercialInvoiceContentType = new FieldDescription<CordageOrder>(UPSOrder.getCommercialInvoiceContentTypeFieldDescription());
        public static readonly FieldDescription<CordageOrder> InternationalSEDFilingOption = new FieldDescription<CordageOrder>(UPSOrder.getSedFilingOptionFieldDescription());
        public static readonly FieldDescription<CordageOrder> InternationalSEDInBondCode = new FieldDescription<CordageOrder>(UPSOrder.getSedInBondCodeFieldDescription());
        public static readonly FieldDescription<CordageOrder> InternationalSEDLicenseExceptionCode = new FieldDescription<CordageOrder>(UPSOrder.getSedLicenseExceptionCodeFieldDescription());
        /// <summary>
        /// Order reads and writes this as GetValue&lt;DBTimeOfDay&gt; and SetValue inside its own
        /// lambdas rather than registering it directly, because Order exposes the value as
        /// TimeSpan?; the latest ready time below is handled the same way.
        /// </summary>
        public static readonly FieldDescription<CordageOrder> OnCallPickupEarliestTimeReady = new FieldDescription<CordageOrder>(UPSOrder.getOnCallPickupEarliestTimeReadyFieldDescription());
        public static readonly FieldDescription<CordageOrder> OnCallPickupLatestTimeReady = new FieldDescription<CordageOrder>(UPSOrder.getOnCallPickupLatestTimeReadyFieldDescription());
        public static readonly FieldDescription<CordageOrder> OnCallPickupLocation = new FieldDescription<CordageOrder>(UPSOrder.getOnCallPickupLocationFieldDescription());
        public static readonly FieldDescription<CordageOrder> OnCallPickupSuiteOrRoom = new FieldDescription<CordageOrder>(UPSOrder.getOnCallPickupSuiteOrRoomFieldDescription());
        public static readonly FieldDescription<CordageOrder> OnCallPickupFloor = new FieldDescription<CordageOrder>(UPSOrder.getOnCallPickupFloorFieldDescription());
        public static readonly FieldDescription<CordageOrder> OnCallPickupContactName = new FieldDescription<CordageOrder>(UPSOrder.getOnCallPickupContactNameFieldDescription());
        public static readonly FieldDescription<CordageOrder> OnCallPickupContactPhone = new FieldDescription<CordageOrder>(UPSOrder.getOnCallPickupContactPhoneFieldDescription());
        public static readonly FieldDescription<CordageOrder> SaturdayDelivery = new FieldDescription<CordageOrder>(UPSOrder.getSaturdayDeliveryFieldDescription());
        public static readonly FieldDescription<CordageOrder> QuantumViewOverride = new FieldDescription<CordageOrder>(UPSOrder.getQuantumViewOverrideFieldDescription());
        /// <summary>
        /// Order exposes this as a plain string property.
        /// </summary>
        public static readonly FieldDescription<CordageOrder> QuantumViewNotificationEmails = new FieldDescription<CordageOrder>(UPSOrder.getQuantumViewNotificationEmailsFieldDescription());
    }
}
