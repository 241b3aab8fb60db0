/*
 * USPS account settings panel. Adding an account opens no window: it builds one at once from an
 * empty USPS module account, with alias "USPS" and an empty id and password. It appends that
 * account to the settings list and also returns it to the caller. A button resets the daily ship
 * time of the bound USPS account.
 */
using com.nortetor.cordage.usps;
using ReadyShipper.App;
using ReadyShipper.Model.Shipping;
using ReadyShipper.Utils;
using ReadyShipper.ViewModels.Settings;
using ReadyShipper.Windows;
using ReadyShipper.Windows.Settings;
using System.Windows;
using System.Windows.Controls;

namespace ReadyShipper.UserControls.Settings
{
    public partial class UspsAccountControl : DockPanel
    {
        private ShipperAccountsViewModel _viewModel =>
            ValidationHelper.CheckNotNull( DataContext as ShipperAccountsViewModel );

        public UspsAccountControl()
        {
            InitializeComponent();
        }

        private void _addAccountButton_Click( object sender, RoutedEventArgs e ) => AddNewAccount();

        public static USPSShipperAccount AddNewAccount()
        {
            // The cast requires createEmptyAccount to return a USPSAccount; any other type throws
            // InvalidCastException.
            USPSShipperAccount newAcc = new USPSShipperAccount( (USPSAccount)USPSShipModule.getInstance().createEmptyAccount() )
            {
                AccountAlias = "USPS", AccountId = "", Password = ""
            };

            SettingsWindow.Instance.ViewModel.ShipperAccounts.Add( newAcc );

            return newAcc;
        }

        /// <summary>
        /// _viewModel goes through CheckNotNull, while the ?. skips the reset when no USPS account
        /// is bound.
        /// </summary>
        private void _buttonResetEndiciaTime_Click(object sender, RoutedEventArgs e) => _viewModel.UspsAccount?.ResetDailyShipTime();
    }
}
