/*
 * Stamps account settings panel. Accounts raised by a modal window are converted with
 * StampsShipperAccount.From before joining the settings list. The user can also pick a custom
 * forms folder, reset the balance and buy postage. A purchase goes through the core ship service's
 * Stamps module; success stores a message on the view model, and failure rebuilds the feedback
 * label with an error and a payment-update link that opens in the default browser.
 */
using System;
using ReadyShipper.App;
using ReadyShipper.Model.Shipping;
using ReadyShipper.Utils;

using ReadyShipper.ViewModels.Settings;
using ReadyShipper.Windows;
using ReadyShipper.Windows.Settings;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Navigation;
using System.Diagnostics;
using com.nortetor.cordage.stamps;
using com.nortetor.cordage.util.dbtypes;
using System.ComponentModel;
using Button = System.Windows.Controls.Button;

namespace ReadyShipper.UserControls.Settings
{
    public partial class StampsAccountControl : DockPanel
    {
        private ShipperAccountsViewModel _viewModel =>
            ValidationHelper.CheckNotNull( DataContext as ShipperAccountsViewModel );

        public StampsAccountControl()
        {
            InitializeComponent();
        }

        private void _addAccountButton_Click( object sender, RoutedEventArgs e ) => AddNewAccount();

        public static void AddNewAccount()
        {
            var wnd = new StampsNewAccountWindow();

            wnd.OnAccountAdded += ( a ) => wnd.Dispatcher.Invoke( () =>
            {
                var newAcc = StampsShipperAccount.From(a);

                SettingsWindow.Instance.ViewModel.ShipperAccounts.Add(newAcc);
            }); ;

            wnd.ShowDialog();
        }

        private void _buttonBrowse_Click( object sender, RoutedEventArgs e )
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();

            if( dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK )
            {
                // Only an OK result stores the chosen path; cancelling the dialog leaves the
                // folder unchanged.
                _viewModel.StampsAccount.CustomFormsFolder = dialog.SelectedPath;
            }
        }

        /// <summary>
        /// Nothing is null-checked here, so the button must be bound to a ShipperAccountsViewModel
        /// with a Stamps account.
        /// </summary>
        private void _buttonRefreshBalance_Click( object sender, RoutedEventArgs e ) =>
          (( sender as Button ).DataContext as ShipperAccountsViewModel).StampsAccount.ResetBalance();

        private void _buttonBuyPostage_Click( object sender, RoutedEventArgs e )
        {
            // The handler returns without doing anything when there is no view model or its Stamps
            // account has no CordageAccount.
            var viewModel = (sender as Button)?.DataContext as ShipperAccountsViewModel;
            var account = viewModel?.StampsAccount.CordageAccount;
            if (account == null)
            {
                return;
            }

            // BuyPostageAmount is wrapped once as DBMoney, and that same value is echoed in both
            // the success and the failure message.
            var amount = DBMoney.of(viewModel.StampsAccount.BuyPostageAmount);
            var ok = false;
            // A StampsException is logged and leaves ok false, which sends it down the failure
            // path; other exceptions propagate.
            try
            {
                ok = App.ReadyShipperApplication.CoreShipService.getStampsShipModule()
                    .purchasePostage(account, amount).isSuccessful;
            }
            catch (StampsException ex)
            {
                ex.Log("Failed to purchase Stamps postage");
            }

            if (ok)
            {
                // Clearing removes any error text and link left by an earlier failed purchase
                // before the success message is stored.
                BuyPostageFeedbackLabel.Inlines.Clear();
                viewModel.StampsAccount.BuyPostageRequestFeedback
                    = "Postage amount " + amount.toString("") + " purchased successfully. ";
                return;
            }

            // The URL is fetched each time a purchase fails, and new Uri throws if it is not an
            // absolute address.
            var link = new Hyperlink(new Run("Click here")) {NavigateUri = new Uri(GetEditAccountLink())};
            link.RequestNavigate += stamps_Hyperlink_RequestNavigate;

            BuyPostageFeedbackLabel.Inlines.Clear();
            BuyPostageFeedbackLabel.Inlines.Add(new Run("Unable to add " + amount.toString("")
                            + " due to a payment error. "));
            BuyPostageFeedbackLabel.Inlines.Add(link);
            BuyPostageFeedbackLabel.Inlines.Add(new Run(" to update your payment details."));
        }

        /// <summary>
        /// Handled is set only after the browser process starts; a Win32Exception is reported
        /// through UIDiagnostic with its message.
        /// </summary>
        private void stamps_Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
                e.Handled = true;
            }
            catch (Win32Exception ex)
            {
                UIDiagnostic.Error(ex,"Unable to open link. " + ex.Message);
            }
        }

        /// <summary>
        /// The web service is built for the module's own Stamps account, not for the account bound
        /// to this panel.
        /// </summary>
        private string GetEditAccountLink()
        {
            var module = App.ReadyShipperApplication.CoreShipService.getStampsShipModule();
            var stampsWebService = module.getStampsWebServiceInstance(module.getStampsAccount());
            return stampsWebService.getUpdatePaymentInformationLink();
        }
    }
}
