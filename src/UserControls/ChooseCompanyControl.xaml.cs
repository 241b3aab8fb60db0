/*
 * Lets the user pick an organization. Each company button's click handler reads the Organization
 * stored in the button's Tag, logs the choice, and passes that Organization to subscribers through
 * the CompanySelected event.
 */
using ReadyShipper.Model;
using System;

using System.Windows.Controls;
using System.Windows.Media.Animation;
using Button = System.Windows.Controls.Button;
using MessageBox = System.Windows.MessageBox;
using UserControl = System.Windows.Controls.UserControl;

namespace ReadyShipper.UserControls
{
    public partial class ChooseCompanyControl : UserControl
    {
        public event Action<Organization> CompanySelected;

        #region Initialization

        public ChooseCompanyControl( )
        {
            InitializeComponent();
        }

        #endregion
        #region Event Handlers
        private void _buttonCompany_Click( object sender, System.Windows.RoutedEventArgs e )
        {
            // The clicked button's Tag is read as the Organization that button stands for.
            Organization org = (sender as Button).Tag as Organization;
            Log.Info( "User have selected company '{0}' (id={1})", org.Name, org.Id );

            CompanySelected( org );

        }
        #endregion

    }
}
