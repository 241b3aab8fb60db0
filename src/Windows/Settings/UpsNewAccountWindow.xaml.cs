using System;
using System.Windows;
using com.nortetor.cordage.legacyupsonline;
using ReadyShipper.App;
using ReadyShipper.Diagnostic;
using ReadyShipper.Model.Shipping;
using ReadyShipper.Windows.Shipping;

namespace ReadyShipper.Windows.Settings
{
    /// <summary>
    /// Adds a UPS account: the user accepts the UPS license agreement, and the account number is
    /// stored in a new account of the UPS module.
    /// </summary>
    public partial class UpsNewAccountWindow : ChildWindow
    {
        public const string AccountTypeName = "UPS";

        /// <summary>
        /// Raised with the new account before the window closes.
        /// </summary>
        public event Action<UpsOnlineShipperAccount> OnAccountAdded;

        public UpsNewAccountWindow()
        {
            InitializeComponent();

            Loaded += (o, e) => _aliasTextbox.Focus();
        }

        private void _addButton_Click(object sender, RoutedEventArgs e)
        {
            Log.Info("Add UPS account button clicked");

            if (string.IsNullOrWhiteSpace(_accountNumberTextbox.Text))
            {
                new Balloon(this, _accountNumberTextbox, "UPS Account Number not set", BalloonType.Warning, autoClose: false).Show();
                return;
            }

            if (new LicenseUpsWindow().ShowDialog() != true)
            {
                return;
            }

            UpsOnlineShipperAccount account = (UPSAccount)ReadyShipperApplication.CoreShipService.getUpsOnlineShipModule().createEmptyAccount();
            account.AccountAlias = string.IsNullOrWhiteSpace(_aliasTextbox.Text)
                ? UtilsHelper.NextAccountName(AccountTypeName)
                : _aliasTextbox.Text;
            account.AccountId = _accountNumberTextbox.Text.Trim();
            account.Save();

            OnAccountAdded?.Invoke(account);
            DialogResult = true;
        }

        private void _buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
