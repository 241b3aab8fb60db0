/*
 * UPS account settings panel that hides the AIA checkbox and always shows the AIA panel. Accounts
 * are added through a modal UpsNewAccountWindow, and each account it raises goes to the settings
 * list on the window's dispatcher.
 */
using ReadyShipper.App;
using ReadyShipper.Model.Shipping;
using ReadyShipper.ViewModels.Settings;
using ReadyShipper.Windows;
using ReadyShipper.Windows.Settings;
using System.Windows;
using System.Windows.Controls;

namespace ReadyShipper.UserControls.Settings
{
    public partial class UPSAccountControl : DockPanel
    {
        public UPSAccountControl()
        {
            InitializeComponent();

            // Setting visibility after InitializeComponent overrides the embedded control's XAML,
            // so the panel stays visible even though its checkbox is gone.
            AiaControl.ChbIsAiaCheck.Visibility = Visibility.Collapsed;
            AiaControl.StpAiaPanel.Visibility = Visibility.Visible;
        }

        private void _addAccountButton_Click( object sender, RoutedEventArgs e ) => AddNewAccount();

        public static void AddNewAccount()
        {
            UpsNewAccountWindow wnd = new UpsNewAccountWindow();

            wnd.OnAccountAdded += ( UpsOnlineShipperAccount newAcc ) => wnd.Dispatcher.Invoke( () => SettingsWindow.Instance.ViewModel.ShipperAccounts.Add( newAcc ) );

             wnd.ShowDialog();
        }
    }
}
