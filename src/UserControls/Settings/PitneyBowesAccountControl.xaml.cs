/*
 * Settings panel for a Pitney Bowes shipper account. The add button opens a modal new-account
 * window and appends each account it raises to the settings window's account list. Other buttons
 * reset the balance of the account in the bound view model or open the merchant login page in the
 * default browser. A failure to launch that page is reported through UIDiagnostic instead of
 * escaping the click handler.
 */
using ReadyShipper.App;
using ReadyShipper.Model.Shipping;
using ReadyShipper.ViewModels.Settings;
using ReadyShipper.Windows;
using ReadyShipper.Windows.Settings;
using ReadyShipper.Windows.Settings.NewAccount;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using ReadyShipper.Utils;

namespace ReadyShipper.UserControls.Settings
{
    public partial class PitneyBowesAccountControl : DockPanel
    {
        /// <summary>
        /// The view model is resolved from DataContext on every access, so it always reflects the
        /// current binding.
        /// </summary>
        private ShipperAccountsViewModel _viewModel =>
            ValidationHelper.CheckNotNull( DataContext as ShipperAccountsViewModel );

        public PitneyBowesAccountControl()
        {
              InitializeComponent();
        }

        private void _addAccountButton_Click( object sender, RoutedEventArgs e ) => AddNewAccount();

        public static void AddNewAccount()
        {
            var wnd = new PitneyBowesNewAccountWindow();

            // The explicit cast throws InvalidCastException if the window raises an account that
            // is not a PitneyBowesShipperAccount.
            wnd.OnAccountAdded += ( newAcc ) => wnd.Dispatcher.Invoke( () =>
                          SettingsWindow.Instance.ViewModel.ShipperAccounts.Add(
                                (PitneyBowesShipperAccount)newAcc )
            );

            wnd.ShowDialog();
        }

        /// <summary>
        /// The view model comes from the clicked button's own DataContext; the ?. skips the reset
        /// when that context is not a ShipperAccountsViewModel.
        /// </summary>
        private void _buttoRefreshBalance_Click( object sender, RoutedEventArgs e ) =>
          (( sender as Button ).DataContext as ShipperAccountsViewModel)?.PitneyBowesAccount.ResetBalance();

        private void _buttonMyPBLogin_Click( object sender, RoutedEventArgs e )
        {
            try
            {
                Process.Start( @"https://login.pitneybowes.com/merchant_portal" );
            }
            catch( System.Exception ex )
            {
                UIDiagnostic.Error( ex );
            }
        }
    }
}
