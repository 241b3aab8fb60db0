/*
 * Item list of ship companies that raises CompanySelected with the company stored in the Tag of
 * the Border the user clicks.
 */
using ReadyShipper.Model.Shipping;
using System;
using System.Windows.Controls;
using System.Windows.Input;

namespace ReadyShipper.UserControls.Settings
{
    /// <summary>
    /// Interaction logic for ShipCompaniesControl.xaml
    /// </summary>
    public partial class ShipCompaniesControl : ItemsControl
    {
        public event Action<ShipCompany> CompanySelected;

        public ShipCompaniesControl()
        {
            InitializeComponent();
        }

        private void _companyBorder_MouseLeftButtonDown( object sender, MouseButtonEventArgs e )
        {
            ShipCompany selectedCompany = ( sender as Border ).Tag as ShipCompany;

            // A click on a border whose Tag is not a ShipCompany is ignored, so no event is
            // raised.
            if( selectedCompany == null ) return;

            CompanySelected.Invoke( selectedCompany );
        }
    }
}
