/*
 * Adds a DHL account from settings. It picks one of two modal dialogs depending on whether the
 * default ship-from address is in Germany, and adds either dialog's result to the settings
 * window's account list.
 */
using ReadyShipper.Utils;
using ReadyShipper.Windows;
using ReadyShipper.Windows.Settings;
using ReadyShipper.Windows.Settings.NewAccount;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Effects;

namespace ReadyShipper.UserControls.Settings.Shipping
{
    using Model;
    using Model.Shipping;

    using com.nortetor.cordage.dhl.de;

    /// <summary>
    /// Interaction logic for DhlDeAccountControl.xaml
    /// </summary>
    public partial class DhlDeAccountControl
    {
        private ViewModels.Settings.ShipperAccountsViewModel ViewModel =>
            ValidationHelper.CheckNotNull(DataContext as ViewModels.Settings.ShipperAccountsViewModel,
                null, "ViewModel");

        public DhlDeAccountControl()
        {
            InitializeComponent();
        }

        private void _addAccountButton_Click(object sender, RoutedEventArgs e)
        {
            AddNewAccount();
        }

        public static void AddNewAccount()
        {
            // The German dialog is used only when the default ship-from address is in Germany, and
            // every other country gets the EU dialog. Both dialogs report accounts that are cast
            // to DhlDeShipperAccount, so each must produce that type or the cast throws.
            if (DefaultShipFrom.Instance.IsGermany)
            {
                var newAccountDialog = new DhlDeNewAccountWindow();
                newAccountDialog.OnAccountAdded += newAccount => {
                    // Invoking through the dialog's dispatcher keeps the list change on that
                    // dispatcher's thread, whichever thread raises OnAccountAdded.
                    newAccountDialog.Dispatcher.Invoke(() => {
                        SettingsWindow.Instance.ViewModel.ShipperAccounts.Add((DhlDeShipperAccount) newAccount);
                    });
                };
                newAccountDialog.ShowDialog();
            }
            else
            {
                var dialog = new DhlDeEuNewAccountWindow();
                dialog.OnAccountAdded += newAccount => {
                    dialog.Dispatcher.Invoke(() => {
                        SettingsWindow.Instance.ViewModel.ShipperAccounts.Add((DhlDeShipperAccount) newAccount);
                    });
                };
                dialog.ShowDialog();
            }
        }
    }
}
