/*
 * Ship-from address settings panel with a static table linking each order address database column
 * to the input control that edits it and to its AddressIssueType. The table has eleven entries,
 * from first name through email, built from OrderAddressFieldDescriptions when the type is
 * initialized. Keys are compared ignoring case, so a column name in any casing finds the same
 * entry.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ReadyShipper.Enumerators;
using com.nortetor.orders;

namespace ReadyShipper.UserControls.Settings
{
    public partial class ShipFromControl : DockPanel
    {
        public ShipFromControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Pairs a control's field name with the issue type for that field; nameof keeps the name
        /// in step with the XAML field if the field is renamed.
        /// </summary>
        public class AddressMetadata
        {
            public string ControlName { get; set; }
            public AddressIssueType IssueType { get; set; }

            public AddressMetadata(string controlName, AddressIssueType issueType)
            {
                ControlName = controlName;
                IssueType = issueType;
            }
        }

        /// <summary>
        /// Example: the key from nameFirstFieldDescription.getDbColumn() maps to _addressFirstName
        /// with FirstName. If two descriptions returned the same column, the initializer's Add
        /// would throw and the type would fail to initialize.
        /// </summary>
        public static readonly IReadOnlyDictionary<string, AddressMetadata> FieldToMetadataMap =
        new Dictionary<string, AddressMetadata>(StringComparer.OrdinalIgnoreCase)
        {{
            OrderAddressFieldDescriptions.nameFirstFieldDescription.getDbColumn(),
            new AddressMetadata( nameof(_addressFirstName), AddressIssueType.FirstName ) }, {
            OrderAddressFieldDescriptions.nameLastFieldDescription.getDbColumn(),
            new AddressMetadata( nameof(_addressLastName), AddressIssueType.LastName ) }, {
            OrderAddressFieldDescriptions.companyFieldDescription.getDbColumn(),
            new AddressMetadata( nameof(_addressCompany), AddressIssueType.Company ) }, {
            OrderAddressFieldDescriptions.addressFieldDescription.getDbColumn(),
            new AddressMetadata( nameof(_addressAddress), AddressIssueType.Address ) }, {
            OrderAddressFieldDescriptions.addressAptFieldDescription.getDbColumn(),
            new AddressMetadata( nameof(_addressAddress2), AddressIssueType.Address2 ) }, {
            OrderAddressFieldDescriptions.cityFieldDescription.getDbColumn(),
            new AddressMetadata( nameof(_addressCity), AddressIssueType.City ) }, {
            OrderAddressFieldDescriptions.stateFieldDescription.getDbColumn(),
            new AddressMetadata( nameof(_addressState), AddressIssueType.State ) }, {
            OrderAddressFieldDescriptions.zipFieldDescription.getDbColumn(),
            new AddressMetadata( nameof(_addressPostalCode), AddressIssueType.PostalCode ) }, {
            OrderAddressFieldDescriptions.countryFieldDescription.getDbColumn(),
            new AddressMetadata( nameof(_addressCountry), AddressIssueType.Country ) }, {
            OrderAddressFieldDescriptions.phoneFieldDescription.getDbColumn(),
            new AddressMetadata( nameof(_addressPhone), AddressIssueType.Phone ) }, {
            OrderAddressFieldDescriptions.emailFieldDescription.getDbColumn(),
            new AddressMetadata( nameof(_addressEmail), AddressIssueType.Email ) }
        };
    }
}
