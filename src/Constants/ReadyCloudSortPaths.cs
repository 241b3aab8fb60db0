/*
 * Sort keys for orders, each a path of snake_case field names with a double underscore between
 * nested levels, so shipping__ship_to__city walks shipping, then ship_to, then city. Keys with one
 * segment, such as primary_id or po_number, name a top-level field. A single underscore, as in
 * ship_via, is part of a field name and never a separator.
 */
namespace ReadyShipper.Constants
{
    public static class ReadyCloudSortPaths
    {
        public const string PrimaryId = "primary_id";
		public const string Message = "message";
		public const string PONumber = "po_number";
		public const string OrderedAt = "ordered_at";
		public const string OrderNumber = "order_number";
		public const string ShippingShipVia = "shipping__ship_via";
		public const string ShippingShipType = "shipping__ship_type";
		public const string ShippingShippedAt = "shipping__shipped_at";
		public const string ShippingToShipAt = "shipping__to_ship_at";
		public const string ShippingShipCost = "shipping__ship_cost";
		public const string ShippingStatus = "shipping__status";
		public const string SourcesName = "sources__name";
		public const string SourcesAccount = "sources__account";
		/// <summary>
		/// Despite the name, this is a field called shipping inside billing, two segments, not the
		/// shipping group.
		/// </summary>
		public const string BillingShipping = "billing__shipping";
		public const string Boxes = "boxes";
		/// <summary>
		/// The boxes paths go one level deeper per segment: items within boxes, then description,
		/// part_number or link within items.
		/// </summary>
		public const string BoxesItems = "boxes__items";
		public const string BoxesItemsDescription = "boxes__items__description";
		public const string BoxesItemsPartNumber = "boxes__items__part_number";
		public const string BoxesItemsLink = "boxes__items__link";
		public const string BoxesTrackingNumber = "boxes__tracking_number";
		public const string BillingStatus = "billing__status";
		/// <summary>
		/// Ship-to address fields; the bill-to set below repeats the same leaf names under
		/// billing__bill_to instead of shipping__ship_to.
		/// </summary>
		public const string ShippingShipToFullName = "shipping__ship_to__full_name";
		public const string ShippingShipToAddress1 = "shipping__ship_to__address_1";
		public const string ShippingShipToAddress2 = "shipping__ship_to__address_2";
		public const string ShippingShipToCity = "shipping__ship_to__city";
		public const string ShippingShipToCompany = "shipping__ship_to__company";
		public const string ShippingShipToCountry = "shipping__ship_to__country";
		public const string ShippingShipToEmail = "shipping__ship_to__email";
		public const string ShippingShipToPhone = "shipping__ship_to__phone";
		public const string ShippingShipToRegion = "shipping__ship_to__region";
		public const string ShippingShipToPostCode = "shipping__ship_to__post_code";
		public const string BillingBillToFullName = "billing__bill_to__full_name";
		public const string BillingBillToAddress1 = "billing__bill_to__address_1";
		public const string BillingBillToAddress2 = "billing__bill_to__address_2";
		public const string BillingBillToCity = "billing__bill_to__city";
		public const string BillingBillToCompany = "billing__bill_to__company";
		public const string BillingBillToCountry = "billing__bill_to__country";
		public const string BillingBillToEmail = "billing__bill_to__email";
		public const string BillingBillToPhone = "billing__bill_to__phone";
		public const string BillingBillToRegion = "billing__bill_to__region";
		public const string BillingBillToPostCode = "billing__bill_to__post_code";
        /// <summary>
        /// Single-segment keys; the _auto and _at suffixes belong to the field names, not to any
        /// nesting.
        /// </summary>
        public const string WeightAuto = "weight_auto";
		public const string PrintedAt = "printed_at";
		public const string PickLocationsAuto = "pick_locations_auto";
    }
}
