/*
 * Lets the user add an Asendia shipping account from settings. It opens a modal dialog and, when
 * the dialog reports a new account, appends that account to the settings window's account list.
 */
using ReadyShipper.Utils;
using ReadyShipper.Model.Shipping;
using ReadyShipper.Windows;
using ReadyShipper.Windows.Settings;
using ReadyShipper.Windows.Settings.NewAccount;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Effects;
using com.nortetor.cordage.asendia;

namespace ReadyShipper.UserControls.Settings.Shipping
{
    /// <summary>
    /// Interaction logic for AsendiaAccountControl.xaml
    /// </summary>
    public partial class AsendiaAccountControl
    {
        private ViewModels.Settings.ShipperAccountsViewModel ViewModel =>
            ValidationHelper.CheckNotNull(DataContext as ViewModels.Settings.ShipperAccountsViewModel,
                null, "ViewModel");

        public AsendiaAccountControl()
        {
            InitializeComponent();
        }

        #region Add New Account

        private void _addAccountButton_Click(object sender, RoutedEventArgs e)
        {
            AddNewAccount();
        }

        /// <summary>
        /// ShowDialog blocks until the dialog closes. The callback goes through the dialog's
        /// dispatcher, so the list change runs on that dispatcher's thread whichever thread raises
        /// OnAccountAdded. The cast throws if the reported account is not an AsendiaShipperAccount.
        /// </summary>
        public static void AddNewAccount()
        {
            var newAccountWindowDialog = new AsendiaNewAccountWindow();
            newAccountWindowDialog.OnAccountAdded += newAccount =>
            {
                newAccountWindowDialog.Dispatcher.Invoke(() =>
                {
                    SettingsWindow.Instance.ViewModel.ShipperAccounts.Add((AsendiaShipperAccount) newAccount);
                });
            };
            newAccountWindowDialog.ShowDialog();
        }

        #endregion
    }
}
