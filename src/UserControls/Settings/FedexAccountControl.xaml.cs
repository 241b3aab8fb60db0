/*
 * Settings panel for FedEx accounts. Once the panel has loaded, it fills the third-party country
 * combo with the known countries, important ones first. Its add button opens a modal new-account
 * window, and each account that window raises is appended to the settings window's shipper account
 * list.
 */
using com.nortetor.cordage.shipping;
using ReadyShipper.App;
using ReadyShipper.Model.Shipping;
using ReadyShipper.ViewModels.Settings;
using ReadyShipper.Windows;
using ReadyShipper.Windows.Settings;
using System.Windows;
using System.Windows.Controls;

namespace ReadyShipper.UserControls.Settings
{
    public partial class FedexAccountControl : DockPanel
    {
        public FedexAccountControl()
        {
            InitializeComponent();
            Loaded += ( object o, RoutedEventArgs e ) =>
                this.CbThirdPartyCountryCombo.ItemsSource = ISOCountry.getKnownCountries( ISOCountry.CountryOrder.IMPORTANT_FIRST );
        }

        private void _addAccountButton_Click( object sender, RoutedEventArgs e ) => AddNewAccount();

        public static void AddNewAccount()
        {
            var wnd = new FedexNewAccountWindow();

            // Invoke runs the add on the new window's dispatcher thread, so the shared list is
            // changed on that UI thread even if the event is raised from another thread.
            wnd.OnAccountAdded += ( newAcc ) => wnd.Dispatcher.Invoke( () => SettingsWindow.Instance.ViewModel.ShipperAccounts.Add( newAcc ) );

            wnd.ShowDialog();
        }
    }
}
