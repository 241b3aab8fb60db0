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

        public ShippingAccountsWindow(ReadyShipperApplication application)
        {
            _application = application;
            InitializeComponent();

            _shipperAccountsControl.DataContext = SettingsWindow.Instance.ViewModel.ShipperAccounts;
        }

        private void _nextButton_Click(object sender, RoutedEventArgs e)
        {
            SettingsWindow.Instance.ViewModel.Save();
            _application.ShowMainWindow(this);
        }

        /// <summary>
        /// A skipped page is not shown again at the next start.
        /// </summary>
        private void _skipButton_Click(object sender, RoutedEventArgs e)
        {
            PreferencesProvider.getPreferences().setValue(RegistryKey.ACCOUNTS_PAGE_SKIPPED, java.lang.Boolean.TRUE);
            SettingsWindow.Instance.ViewModel.Save();
            _application.ShowMainWindow(this);
        }
    }
}
