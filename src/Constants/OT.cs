/*
 * Fixed column titles for the order table, sorted into groups for order details, general fields,
 * ship-to and bill-to addresses, shipping details, messages and custom values. Each title is a
 * const string whose text is what readers of the constant get. C# copies a const's value into
 * every place that reads it, so code in another assembly keeps an old title until that assembly is
 * rebuilt. A title added inside a group takes its place in the settings list at the point where it
 * is declared.
 */
namespace ReadyShipper.Constants
{
    /// <summary>
    /// Titles of the order table columns. The order of declaration is the order the column
    /// settings list them in, group by group as in OTGroups.
    /// </summary>
    public static class OT
    {
        // Order Details
        public const string OrderNumber = "Order Number";
        /// <summary>
        /// The General group holds separate "(Date Only)" and "(Time Only)" titles built on this
        /// text; they are distinct strings, not formats of this one.
        /// </summary>
        public const string OrderDate = "Order Date";
        public const string ImportTime = "Import Time";

        // General
        public const string Status = "Status";
        public const string Tags = "Tags";
        public const string Source = "Source";
        public const string SourceAccount = "Source Account";
        public const string OrderDateDateOnly = "Order Date (Date Only)";
        public const string OrderDateTimeOnly = "Order Date (Time Only)";
        public const string ImportTimeDateOnly = "Import Time (Date Only)";
        public const string ImportTimeTimeOnly = "Import Time (Time Only)";
        public const string Imported = "Imported";
        public const string Shipped = "Shipped";
        public const string ShipIt = "Ship It";
        public const string Validated = "Validated";
        public const string PrintStatus = "Print Status";
        public const string PackingSlip = "Packing Slip";
        public const string BillingStatus = "Billing Status";
        public const string Shipper = "Shipper";
        public const string ShipperAccount = "Shipper Account";
        public const string ShippingMethod = "Shipping Method";
        public const string ShipDate = "Ship Date";
        public const string ShipTime = "Ship Time";
        /// <summary>
        /// One title, with "(s)" in its text, covers one or more tracking numbers.
        /// </summary>
        public const string TrackingNumberS = "Tracking Number(s)";
        public const string Boxes = "Boxes";
        /// <summary>
        /// The text is "# Items", unlike the constant's name, so search by the text when tracing
        /// where a shown title comes from.
        /// </summary>
        public const string NumberItems = "# Items";
        public const string PartNumbers = "Part Numbers";
        public const string ProductDescriptions = "Product Descriptions";
        public const string ProductCondition = "Product Condition";
        public const string ProductLink = "Product Link";
        public const string UnitPrice = "Unit Price";
        public const string UnitWeight = "Unit Weight";
        public const string Weight = "Weight";
        public const string CalculatedWeight = "Calculated Weight";
        public const string OverrideWeight = "Override Weight";
        /// <summary>
        /// These two titles split a weight into pounds and ounces; the pound part is declared first
        /// and so is listed first.
        /// </summary>
        public const string LbsAndOzLbsPart = "Lbs and Oz (Lbs Part)";
        public const string LbsAndOzOzPart = "Lbs and Oz (Oz Part)";
        public const string PickLocations = "Pick Locations";
        public const string CalculatedPickLocations = "Calculated Pick Locations";
        public const string TotalSale = "Total Sale";
        public const string TotalSaleCurrency = "Total Sale Currency";
        /// <summary>
        /// The matching currency title below reads "Bill Ship Cost", not "Billed", so a text search
        /// for one does not find the other.
        /// </summary>
        public const string BilledShipCost = "Billed Ship Cost";
        public const string BillShipCostCurrency = "Bill Ship Cost Currency";
        /// <summary>
        /// Declared in General, while the Ship Cost title it pairs with by text sits under Shipping
        /// Details.
        /// </summary>
        public const string ShipCostCurrency = "Ship Cost Currency";
        public const string InsuranceValue = "Insurance Value";
        public const string InsuranceValueCurrency = "Insurance Value Currency";
        /// <summary>
        /// The text starts with "3rd" while the name starts with ThirdParty, so a search by the
        /// name's words does not find the title.
        /// </summary>
        public const string ThirdPartyInsuranceID = "3rd Party Insurance ID";
        public const string ThirdPartyInsuranceStatus = "3rd Party Insurance Status";
        public const string DeliveryConfirmation = "Delivery Confirmation";
        public const string SignatureRequired = "Signature Required";
        public const string AdultSignatureRequired = "Adult Signature Required";

        // Ship To
        public const string ShipTo = "Ship To";
        public const string ShipToName = "Ship To Name";
        public const string ShipToCompany = "Ship To Company";
        public const string ShipToAddress1 = "Ship To Address 1";
        public const string ShipToAddress2 = "Ship To Address 2";
        public const string ShipToCity = "Ship To City";
        public const string ShipToState = "Ship To State";
        public const string ShipToZip = "Ship To Zip";
        public const string ShipToCountry = "Ship To Country";
        public const string ShipToPhone = "Ship To Phone";
        public const string ShipToEmail = "Ship To Email";

        // Bill To
        public const string BillTo = "Bill To";
        public const string BillToName = "Bill To Name";
        public const string BillToCompany = "Bill To Company";
        public const string BillToAddress1 = "Bill To Address 1";
        public const string BillToAddress2 = "Bill To Address 2";
        public const string BillToCity = "Bill To City";
        public const string BillToState = "Bill To State";
        public const string BillToZip = "Bill To Zip";
        public const string BillToCountry = "Bill To Country";
        public const string BillToPhone = "Bill To Phone";
        public const string BillToEmail = "Bill To Email";

        // Shipping Details
        public const string ShipVia = "Ship Via";
        public const string ShipType = "Ship Type";
        public const string Profile = "Profile";
        public const string ShipCost = "Ship Cost";
        /// <summary>
        /// No spaces around the plus sign in this title.
        /// </summary>
        public const string ShipPlusInsCost = "Ship+Ins Cost";
        public const string ShippingStatus = "Shipping Status";
        /// <summary>
        /// The text contains an ampersand, which has to be written as &amp;amp; if the title is put
        /// into XAML markup.
        /// </summary>
        public const string ShipTimeAndDate = "Ship Time & Date";
        public const string FutureShipDate = "Future Ship Date";
        public const string Gift = "Gift";

        // Messages
        public const string Message = "Message";

        // Custom Values
        public const string PONumber = "PO Number";
        /// <summary>
        /// The text is "Invoice #", unlike the constant's name.
        /// </summary>
        public const string InvoiceNumber = "Invoice #";
        public const string Reference1 = "Reference 1";
        public const string Reference2 = "Reference 2";
        /// <summary>
        /// Five numbered custom field titles, 1 to 5; one declared after CustomField5 keeps them
        /// together in the settings order.
        /// </summary>
        public const string CustomField1 = "Custom Field 1";
        public const string CustomField2 = "Custom Field 2";
        public const string CustomField3 = "Custom Field 3";
        public const string CustomField4 = "Custom Field 4";
        public const string CustomField5 = "Custom Field 5";
    }
}
