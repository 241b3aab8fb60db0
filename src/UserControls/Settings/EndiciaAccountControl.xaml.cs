/*
 * Handles the Endicia account section of settings: adding an account through a modal dialog,
 * refreshing its balance and buying postage. A purchase runs synchronously on the UI thread
 * through the core ship service's Endicia module. On success, the message goes into the account
 * view model's BuyPostageRequestFeedback. On failure, or when an EndiciaException is caught, the
 * feedback label is filled with text runs and a hyperlink whose click opens the account page
 * externally.
 */
using ReadyShipper.Windows;
using ReadyShipper.Windows.Settings;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media.Effects;
using System.Windows.Navigation;

namespace ReadyShipper.UserControls.Settings
{
    using com.nortetor.cordage.endicia;
    using com.nortetor.cordage.plugins;
    using com.nortetor.cordage.util.dbtypes;
    using Model.Shipping;

    /// <summary>
    /// Interaction logic for EndiciaAccountControl.xaml
    /// </summary>
    public partial class EndiciaAccountControl
    {
        private ViewModels.Settings.ShipperAccountsViewModel ViewModel =>
            Utils.ValidationHelper.CheckNotNull(DataContext as ViewModels.Settings.ShipperAccountsViewModel,
                null, "ViewModel");

        public EndiciaAccountControl()
        {
            InitializeComponent();
        }

        private void _addAccountButton_Click(object sender, RoutedEventArgs e)
        {
            AddNewEndiciaAccount();
        }

        /// <summary>
        /// Static, so it needs no control instance. The dialog's callback adds the account to the
        /// settings window's list through the dialog's dispatcher, which keeps the collection
        /// change on that dispatcher's thread. The cast throws if the dialog reports anything other
        /// than an EndiciaShipperAccount.
        /// </summary>
        public static void AddNewEndiciaAccount()
        {
            var wnd = new EndiciaNewAccountWindow();
            wnd.OnAccountAdded += a =>
            {
                wnd.Dispatcher.Invoke(() =>
                {
                    SettingsWindow.Instance.ViewModel.ShipperAccounts.Add((EndiciaShipperAccount) a);
                });
            };
            wnd.ShowDialog();
        }

        private void _buttonRefreshBalance_Click(object sender, RoutedEventArgs e)
        {
            ((sender as Button).DataContext as ViewModels.Settings.ShipperAccountsViewModel)?.EndiciaAccount
                .ResetBalance();
        }

        private void _buttonBuyPostage_Click(object sender, RoutedEventArgs e)
        {
            // Stops when the button's data context is not the view model or no underlying account
            // is attached yet.
            if ((sender as Button)?.DataContext is not ViewModels.Settings.ShipperAccountsViewModel viewModel ||
                viewModel.EndiciaAccount.CordageAccount == null) return;
            var amount = DBMoney.of(viewModel.EndiciaAccount.BuyPostageAmount);
            var isSuccessFull = false;
            // Only EndiciaException is caught and logged; isSuccessFull then stays false, so the
            // error message is shown. Other exceptions propagate out of the click handler.
            try
            {
                isSuccessFull = ((ShippingModule) App.ReadyShipperApplication.CoreShipService
                    .getEndiciaModule()).purchasePostage(viewModel.EndiciaAccount.CordageAccount, amount).isSuccessful;
            }
            catch (EndiciaException exception)
            {
                exception.Log("Failed to purchase Endicia postage");
            }

            if (isSuccessFull)
            {
                // Removes runs and the link left by an earlier failed attempt, so they do not stay
                // beside the success message.
                BuyPostageFeedbackLabel.Inlines.Clear();
                viewModel.EndiciaAccount.BuyPostageRequestFeedback =
                    $"Postage amount {amount.toString("")} purchased successfully. ";
            }
            else
            {
                // Together with the runs added below, the label reads as one sentence: the amount,
                // the link text, then the request to update payment details.
                var link = new Hyperlink(new Run("Click here"))
                {
                    NavigateUri = new Uri(GetEditAccountLink()),
                };
                link.RequestNavigate += endicia_Hyperlink_RequestNavigate;

                BuyPostageFeedbackLabel.Inlines.Clear();
                BuyPostageFeedbackLabel.Inlines.Add(new Run($"Unable to add {amount.toString("")} due to a payment error. "));
                BuyPostageFeedbackLabel.Inlines.Add(link);
                BuyPostageFeedbackLabel.Inlines.Add(new Run($" to update your payment details."));
            }
        }

        private void endicia_Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            // Marks the navigation as handled once the address has been handed to the operating
            // system to open.
            e.Handled = true;
        }

        private string GetEditAccountLink()
        {
            return "https://www.endicia.com/login";
        }
    }
}
