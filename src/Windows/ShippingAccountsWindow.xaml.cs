using System;
using System.Windows;
using com.nortetor.cordage.config;
using ReadyShipper.App;
using ReadyShipper.Windows.Settings;

namespace ReadyShipper.Windows
{
    /// <summary>
    /// First start without shipping accounts: offers to add them, or to skip this page for good,
    /// then goes on with the start-up. The accounts are the settings window's, so an account added
    /// here is listed there too.
    /// </summary>
    public partial class ShippingAccountsWindow : Window
    {
        private readonly ReadyShipperApplication _application;
        private bool _exitOnClose = true;

        public ShippingAccountsWindow(ReadyShipperApplication application)
        {
            _application = application;
            InitializeComponent();

            _shipperAccountsControl.DataContext = SettingsWindow.Instance.ViewModel.ShipperAccounts;
            Closed += ShippingAccountsWindow_Closed;
        }

        /// <summary>
        /// Closed without Next or Skip, no other window of the program is shown, so the program
        /// quits, as closing the login window does.
        /// </summary>
        private void ShippingAccountsWindow_Closed(object sender, EventArgs e)
        {
            if (_exitOnClose)
            {
                UtilsHelper.Exit();
            }
        }

        private void _nextButton_Click(object sender, RoutedEventArgs e)
        {
            SettingsWindow.Instance.ViewModel.Save();
            _exitOnClose = false;
            _application.ShowMainWindow(this);
        }

        /// <summary>
        /// A skipped page is not shown again at the next start.
        /// </summary>
        private void _skipButton_Click(object sender, RoutedEventArgs e)
        {
            PreferencesProvider.getPreferences().setValue(RegistryKey.ACCOUNTS_PAGE_SKIPPED, java.lang.Boolean.TRUE);
            SettingsWindow.Instance.ViewModel.Save();
            _exitOnClose = false;
            _application.ShowMainWindow(this);
        }
    }
}
