/*
 * Maps order address database columns to the names of the controls that edit them, matching column
 * names case-insensitively. When its template is applied, the view passes the bound
 * AddressesViewModel's address type, as text, to the header panel's ProblemField.
 */
using ReadyShipper.UserControls.Inspector.CustomControls;
using ReadyShipper.ViewModels.Inspector.Sections;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace ReadyShipper.UserControls.Inspector.Address
{
    public partial class AddressOrderOptionsView : UserControl
    {
        /// <summary>
        /// Keys come from each field description's getDbColumn and values from nameof, so renaming
        /// a control field changes its entry too. First and last name both map to _addressName, so
        /// the same control name can be reached from more than one column. The collection
        /// initializer calls Add, so two columns that are equal ignoring case would throw when the
        /// type is initialized.
        /// </summary>
        public static readonly IReadOnlyDictionary<string,string> FieldToControlTable = new Dictionary<string,string>(StringComparer.OrdinalIgnoreCase)
        {
            { com.nortetor.orders.OrderAddressFieldDescriptions.nameFirstFieldDescription.getDbColumn(), nameof(_addressName) },
            { com.nortetor.orders.OrderAddressFieldDescriptions.nameLastFieldDescription.getDbColumn(), nameof(_addressName) },

            { com.nortetor.orders.OrderAddressFieldDescriptions.companyFieldDescription.getDbColumn(), nameof(_addressCompany) },

            { com.nortetor.orders.OrderAddressFieldDescriptions.addressFieldDescription.getDbColumn(), nameof(_addressAddress) },
            { com.nortetor.orders.OrderAddressFieldDescriptions.addressAptFieldDescription.getDbColumn(), nameof(_addressAddress2) },
            { com.nortetor.orders.OrderAddressFieldDescriptions.cityFieldDescription.getDbColumn(), nameof(_addressCity) },
            { com.nortetor.orders.OrderAddressFieldDescriptions.stateFieldDescription.getDbColumn(), nameof(_addressState) },
            { com.nortetor.orders.OrderAddressFieldDescriptions.zipFieldDescription.getDbColumn(), nameof(_addressPostalCode) },
            { com.nortetor.orders.OrderAddressFieldDescriptions.countryFieldDescription.getDbColumn(), nameof(_addressCountry) },

            { com.nortetor.orders.OrderAddressFieldDescriptions.phoneFieldDescription.getDbColumn(), nameof(_addressPhone) },
            { com.nortetor.orders.OrderAddressFieldDescriptions.emailFieldDescription.getDbColumn(), nameof(_addressEmail) },
        };

        public AddressOrderOptionsView()
        {
            InitializeComponent();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // A DataContext that is null or not an AddressesViewModel leaves ProblemField null. It
            // is read only when the template is applied, so a later DataContext change is not
            // passed on.
            this.AddressHeaderPanel.ProblemField = (this.DataContext as AddressesViewModel)?.AddressType.ToString();
        }
    }
}
