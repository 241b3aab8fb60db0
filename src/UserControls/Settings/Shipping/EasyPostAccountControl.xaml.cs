/*
 * Backs the EasyPost account section of settings: adding an account through a modal dialog,
 * refreshing the balance, auto-filling the threshold and buying postage. Unlike the Endicia
 * control, a purchase runs as a background task. The buy button is disabled and a progress message
 * is shown, then the EasyPost module is called off the UI thread. A continuation goes back through
 * the dispatcher to re-enable the button and report the result in BuyPostageRequestFeedback, and
 * on success it also reloads the balance.
 */
using ReadyShipper.ViewModels.Settings;
using ReadyShipper.Windows;
using ReadyShipper.Windows.Settings;
using ReadyShipper.Windows.Settings.NewAccount;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Effects;

namespace ReadyShipper.UserControls.Settings.Shipping
{
    using com.nortetor.cordage.plugins;
    using com.nortetor.cordage.util.dbtypes;
    using Model.Shipping;
    using Utils;

    /// <summary>
    /// Interaction logic for EasyPostAccountControl.xaml
    /// </summary>
    public partial class EasyPostAccountControl
    {
        private ViewModels.Settings.ShipperAccountsViewModel ViewModel =>
            ValidationHelper.CheckNotNull(DataContext as ViewModels.Settings.ShipperAccountsViewModel,
                null, "ViewModel");

        public EasyPostAccountControl()
        {
            InitializeComponent();
        }

        private void _addAccountButton_Click(object sender, RoutedEventArgs e)
        {
            AddNewAccount();
        }

        public static void AddNewAccount()
        {
            var newAccountWindowDialog = new EasyPostNewAccountWindow();
            newAccountWindowDialog.OnAccountAdded += newAccount =>
            {
                newAccountWindowDialog.Dispatcher.Invoke(() =>
                {
                    SettingsWindow.Instance.ViewModel.ShipperAccounts.Add(newAccount);
                });
            };
            newAccountWindowDialog.ShowDialog();
        }

        private void _buttonRefreshBalance_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.EasyPostAccount?.ResetBalance();
        }

        private void _buttonBuyPostage_Click(object sender, RoutedEventArgs e)
        {
            if (ViewModel.EasyPostAccount?.CordageAccount == null)
                return;

            // Clears any previous message before the test-mode check, so an old result is not left
            // on screen.
            ViewModel.EasyPostAccount.BuyPostageRequestFeedback = "";
            // In test mode the method stops here, before any amount is converted or any request is
            // sent.
            if (ViewModel.EasyPostAccount.IsTestModeEnabled)
            {
                ViewModel.EasyPostAccount.BuyPostageRequestFeedback = "Buy postage is not supported in test mode.";
                return;
            }

            var amount = DBMoney.of(ViewModel.EasyPostAccount.BuyPostageAmount);
            // Captured on the UI thread, so the background lambda uses these values instead of
            // reading the view model.
            var account = ViewModel.EasyPostAccount.CordageAccount;

            // Stays disabled until the continuation runs, which blocks a second purchase while one
            // is in progress.
            BuyPostageButton.IsEnabled = false;
            ViewModel.EasyPostAccount.BuyPostageRequestFeedback = "Purchasing ...";
            Task.Factory
                .StartNew(() => {
                    try
                    {
                        // Any exception is logged and turned into a null result, so reading
                        // task.Result in the continuation does not throw.
                        return ((ShippingModule)App.ReadyShipperApplication.CoreShipService.getEasyPostShipModule()).purchasePostage(account, amount);
                    }
                    catch (Exception exception)
                    {
                        exception.Log("Failed to purchase postage");
                        return null;
                    }
                })
                .ContinueWith(task => {
                    // ContinueWith is not tied to the UI thread here, so the button and view model
                    // are touched only inside Dispatcher.Invoke.
                    Dispatcher.Invoke(() => {
                        BuyPostageButton.IsEnabled = true;

                        var completedPurchaseResults = task.Result;
                        string postagePurchaseFeedback;
                        if (completedPurchaseResults != null && completedPurchaseResults.isSuccessful)
                        {
                            //If a purchase error is returned, we want to display the error message. Otherwise, display the a user-friendly message.
                            postagePurchaseFeedback = $"Postage amount {amount.toString("")} purchased successfully. ";

                            // Purchase was successful, so we need to go back and retrieve the account balance
                            ViewModel.EasyPostAccount?.ResetBalance();
                        }
                        else
                        {
                            // A null result from a caught exception leaves the suffix empty,
                            // because the null-conditional access yields null and null
                            // interpolates as nothing.
                            postagePurchaseFeedback =
                                $"Oops, {amount.toString("")} was not added to your EasyPost account. {completedPurchaseResults?.errorMessage}";
                        }

                        ViewModel.EasyPostAccount.BuyPostageRequestFeedback = postagePurchaseFeedback;
                    });
                });
        }

        private void AutoFillThreshold_OnChecked(object sender, RoutedEventArgs e)
        {
            // Nothing to fill when no EasyPost account is loaded in the view model.
            if (ViewModel.EasyPostAccount == null)
            {
                return;
            }

            ViewModel.EasyPostAccount.AutoFill();
        }
    }
}
