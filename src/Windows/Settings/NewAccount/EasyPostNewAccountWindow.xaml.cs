/*
 * Collects a production and a test API key for a new EasyPost account, checks that both are filled
 * in, and then verifies them before reporting the account to listeners. A sign-in click runs
 * Validate and then Authenticate, which hands VerifyAccount to ThreadFactory and awaits it.
 * VerifyAccount names and saves the account, probes it through EasyPostApi and reads its FedEx and
 * USPS carrier account ids. If either id is present, OnAccountAdded fires and the window closes;
 * otherwise the status line turns red and the view model deletes the account. UI updates in that
 * path go through a Dispatcher so they work from whichever thread ThreadFactory uses.
 */
using com.nortetor.cordage.easypost.ws;
using ReadyShipper.Diagnostic.ErrorHandling;
using ReadyShipper.Model.Shipping;
using ReadyShipper.Utils;
using ReadyShipper.ViewModels.Settings;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace ReadyShipper.Windows.Settings.NewAccount
{
    /// <summary>
    /// Interaction logic for EasyPostNewAccountWindow.xaml
    /// </summary>
    public partial class EasyPostNewAccountWindow : ChildWindow
    {
        /// <summary>
        /// Texts shown in StatusTextBlock by SetStatus, each paired there with its own brush
        /// colour.
        /// </summary>
        private static readonly string LoginVerifyMessage = "Verifying...";
        private static readonly string LoginSuccessMessage = "Successfully Verified!";

        private static readonly string LoginFailedMessage = "Invalid API Keys or connection error.";

        /// <summary>
        /// Raised from VerifyAccount with the account's CordageAccount just before the window
        /// closes, so handlers may run on the verification thread rather than the UI thread.
        /// </summary>
        public event Action<EasyPostShipperAccount> OnAccountAdded;

        /// <summary>
        /// Held true for the length of one Authenticate call, so a second sign-in click during
        /// verification returns at once instead of starting another verification.
        /// </summary>
        private bool _isAuthenticating = false;

        public EasyPostNewAccountViewModel ViewModel
        {
            get
            {
                return (DataContext as EasyPostNewAccountViewModel).CheckNotNull(null, "ViewModel");
            }
        }

        public EasyPostNewAccountWindow()
        {
            this.InitializeComponent();

            // Stays hidden until the first SetStatus call makes it visible.
            StatusTextBlock.Visibility = Visibility.Collapsed;

            this.Loaded += (o, e) =>
            {
                ProductionApiKeyTextbox.Focus();
            };

            this.MouseDown += (o, e) =>
            {
                if (e.ChangedButton == MouseButton.Left)
                {
                    try
                    {
                        // DragMove throws if the left button is no longer down when it runs; the
                        // empty catch discards that, so a very quick click just does nothing.
                        this.DragMove();
                    }
                    catch
                    {
                    }
                }
            };
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Log.Info("Cancel button clicked in EasyPost Settings Window. Close.");
            // The account is removed from the view model before the dialog closes with a false
            // result, so a cancelled entry is not kept.
            ViewModel.DeleteAccount();
            DialogResult = false;
        }

        private void SetStatus(Status status)
        {
            switch (status)
            {
                case Status.SigningIn:
                    ChangeStatusText(LoginVerifyMessage, Brushes.Blue);
                    break;

                case Status.InvalidAccount:
                    ChangeStatusText(LoginFailedMessage, Brushes.Red);
                    break;

                case Status.SignedOk:
                    ChangeStatusText(LoginSuccessMessage, Brushes.Green);
                    break;
            }
        }

        private void ChangeStatusText(string text, System.Windows.Media.Brush brush)
        {
            // Invoke runs the update synchronously on the text block's own thread, which lets
            // VerifyAccount call SetStatus from off the UI thread.
            StatusTextBlock.Dispatcher.Invoke(() =>
            {
                StatusTextBlock.Visibility = Visibility.Visible;
                StatusTextBlock.Foreground = brush;
                StatusTextBlock.Text = text;
            });
        }

        private async void BtnSignIn(object sender, RoutedEventArgs e)
        {
            Log.Info("Add EasyPost account button clicked");

            // Validate shows a warning balloon on the first empty key box and stops the sign-in
            // there.
            if (!Validate())
            {
                return;
            }
            await Authenticate(ViewModel.EasyPostAccount);
        }

        public async Task Authenticate(EasyPostShipperAccount account)
        {
            if (_isAuthenticating)
            {
                return;
            }
            _isAuthenticating = true;
            try
            {
                // Exceptions escaping VerifyAccount surface here and are shown by UIDiagnostic;
                // the finally clears the flag either way so the user can retry.
                await ThreadFactory.Instance.Start(() => { VerifyAccount(account); });
            }
            catch (Exception ex)
            {
                UIDiagnostic.Error(ex);
            }
            finally
            {
                _isAuthenticating = false;
            }
        }

        private void ShowWarning(string text, System.Windows.Controls.Control textBox)
        {
            new Diagnostic.Balloon(this, textBox, text, Diagnostic.BalloonType.Warning).Show();
        }

        private bool Validate()
        {
            // The production key is checked first, so when both are empty only one warning appears
            // and it points at the production box.
            if (string.IsNullOrEmpty(ViewModel.EasyPostAccount.ProductionApiKey))
            {
                ShowWarning("Production API Key is not set", ProductionApiKeyTextbox);
                return false;
            }
            else if (string.IsNullOrEmpty(ViewModel.EasyPostAccount.TestApiKey))
            {
                ShowWarning("Test API Key is not set", TestApiKeyTextbox);
                return false;
            }

            return true;
        }

        private void VerifyAccount(EasyPostShipperAccount account)
        {
            SetStatus(Status.SigningIn);
            // The alias is assigned and the account saved before verification, so CordageAccount
            // is read only after the save.
            account.AccountAlias = UtilsHelper.NextAccountName("EasyPost");
            account.Save();

            // With no CordageAccount there is nothing to verify, and the method returns leaving
            // the status at the verifying message.
            if (account.CordageAccount == null)
            {
                return;
            }

            try
            {
                // Any exception from this constructor or from the id lookups is logged below and
                // falls through to the invalid-account path.
                new EasyPostApi(account.CordageAccount);

                var fedexId = account.CordageAccount.getFedExCarrierAccountId();
                var uspsId = account.CordageAccount.getUspsCarrierAccountId();

                // One carrier id is enough for success; for example, an empty FedEx id with a set
                // USPS id still adds the account.
                if (!string.IsNullOrEmpty(fedexId) || !string.IsNullOrEmpty(uspsId))
                {
                    account.FedExCarrierAccountId = account.CordageAccount.getFedExCarrierAccountId();
                    account.UspsCarrierAccountId = account.CordageAccount.getUspsCarrierAccountId();

                    OnAccountAdded?.Invoke(account.CordageAccount);

                    // Close has to run on the window's thread, so it is marshalled through the
                    // Dispatcher before returning.
                    Dispatcher.Invoke(() =>
                     {
                         Close();
                     });
                    return;
                }
            }
            catch (Exception e)
            {
                e.Log();
            }
            // Reached both when neither carrier id is set and after a caught exception, and in
            // both cases the saved account is deleted again.
            SetStatus(Status.InvalidAccount);
            Dispatcher.Invoke(() =>
            {
                ViewModel.DeleteAccount();
            });
        }

        private void _signUpAccount_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Log.Info("Sign Up Easy Post Account link clicked");
                // Process.Start with an address opens it in the default handler; a failure is
                // shown to the user instead of being thrown.
                System.Diagnostics.Process.Start("https://www.easypost.com/signup?utm_source=dorsalor");
            }
            catch (Exception ex)
            {
                UIDiagnostic.Error(ex, "Unable to open Sign Up page of EasyPost");
            }
        }

        #region private enum Status

        private enum Status
        {
            SigningIn,
            InvalidAccount,
            SignedOk
        }

        #endregion private enum Status
    }
}
