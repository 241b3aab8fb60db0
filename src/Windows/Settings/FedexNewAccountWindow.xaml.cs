using System;
using System.Windows;
using ReadyShipper.Diagnostic;
using ReadyShipper.Model.Shipping;

namespace ReadyShipper.Windows.Settings
{
    /// <summary>
    /// Adds a FedEx account: the window edits a new, empty account of the FedEx module, which is
    /// kept when Add is clicked and removed again when the window closes otherwise.
    /// </summary>
    public partial class FedexNewAccountWindow : ChildWindow
    {
        public const string AccountTypeName = "FedEx";

        /// <summary>
        /// Raised with the new account before the window closes.
        /// </summary>
        public event Action<FedexShipperAccount> OnAccountAdded;

        private FedexShipperAccount Account => (FedexShipperAccount)DataContext;

        public FedexNewAccountWindow()
        {
            InitializeComponent();

            var account = FedexShipperAccount.CreateEmptyAccount();
            account.AccountAlias = UtilsHelper.NextAccountName(AccountTypeName);
            DataContext = account;

            Loaded += (o, e) => _accountNumberTextbox.Focus();
            Closed += (o, e) =>
            {
                if (DialogResult != true)
                {
                    Account.Remove();
                }
            };
        }

        private void _addButton_Click(object sender, RoutedEventArgs e)
        {
            Log.Info("Add FedEx account button clicked");

            if (string.IsNullOrWhiteSpace(Account.AccountId))
            {
                new Balloon(this, _accountNumberTextbox, "FedEx Account Number not set", BalloonType.Warning, autoClose: false).Show();
                return;
            }

            if (!Account.IsTermsAndConditions)
            {
                new Balloon(this, _termsCheckBox, "Accept the terms and conditions", BalloonType.Warning, autoClose: false).Show();
                return;
            }

            Account.Save();
            OnAccountAdded?.Invoke(Account);
            DialogResult = true;
        }

        private void _buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
