/*
 * Collects user, account number, consumer key and consumer secret for a carrier account, verifies
 * them off the UI thread and passes a working account to OnAccountAdded before closing. The
 * default ship-from country chooses the check. For a US ship-from, the express API's
 * isAccountValid decides; otherwise, a non-empty access token from the EU API counts as success.
 * The same IsUS test drives the sign-up link's visibility. Authenticate validates the fields on
 * the UI thread and runs VerifyAccount through Task.Run, SetStatus re-dispatches itself to the UI
 * thread, and _isAuthenticating prevents overlapping attempts.
 */
using com.nortetor.cordage.dhl.de;
using ReadyShipper.Cordage;
using ReadyShipper.Diagnostic;
using ReadyShipper.Model;
using ReadyShipper.Properties;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ReadyShipper.Windows.Settings.NewAccount
{
    public partial class DhlDeEuNewAccountWindow : BaseWindow
    {
        public const string LoginSuccessMessage = "Successfully Verified!";
        public const string LoginFailedMessage = "Account wasn't verified. See logs for details.";
        /// <summary>
        /// Covers the whole of Authenticate, validation returns included, so repeated clicks or
        /// Enter presses during a check are ignored.
        /// </summary>
        private bool _isAuthenticating = false;

        /// <summary>
        /// Through Authenticate this is raised on a worker thread before the window closes, so UI
        /// work in handlers needs the dispatcher.
        /// </summary>
        public event Action<DhlDeAccount> OnAccountAdded;

        private enum Status
        {
            SigningIn = 0,
            InvalidAccount = 1,
            SignedOk = 2
        }

        /// <summary>
        /// Re-read from DefaultShipFrom on every evaluation. It uses the same test as
        /// VerifyAccount, so the sign-up link appears exactly when the express check is the one
        /// used.
        /// </summary>
        public bool IsDhlExpressSignUpLinkVisible => DefaultShipFrom.Instance.IsUS;

        public DhlDeEuNewAccountWindow() {
            InitializeComponent();
            DataContext = this;

            // Hidden rather than Collapsed keeps the text block's layout space, so the form does
            // not shift when a status appears.
            _statusTextBlock.Visibility = Visibility.Hidden;
            Loaded += (o, e) => _userTextbox.Focus();
        }

        private void _buttonCancel_Click(object sender, RoutedEventArgs e) {
            // Setting DialogResult closes a window shown with ShowDialog and makes that call
            // return false.
            DialogResult = false;
        }

        private void SetStatus(Status status) {
            // On a worker thread the method re-enters itself through Dispatcher.Invoke and waits.
            // On the UI thread it falls through and sets the text block directly.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(() => SetStatus(status));
                return;
            }
            
            switch (status) {
                case Status.SigningIn:
                    _statusTextBlock.Visibility = Visibility.Visible;                   
                    _statusTextBlock.Text = "Verifying...";
                    _statusTextBlock.Foreground = Brushes.Black;
                    break;
                case Status.SignedOk:
                    _statusTextBlock.Visibility = Visibility.Visible;
                    _statusTextBlock.Foreground = Brushes.Green;
                    _statusTextBlock.Text = LoginSuccessMessage;
                    break;
                case Status.InvalidAccount:
                    _statusTextBlock.Visibility = Visibility.Visible;
                    _statusTextBlock.Foreground = Brushes.Red;
                    _statusTextBlock.Text = LoginFailedMessage;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// This blocks and returns true only after OnAccountAdded has run and Close has been
        /// dispatched. It returns false after the red status is shown and the account is removed
        /// from the module.
        /// </summary>
        public bool VerifyAccount(string username, string accountNumber, string consumerKey, string consumerSecret) {
            
            SetStatus(Status.SigningIn);
            
            DhlDeShipModule module = CordageShippingModules.Instance.GetShippingModuleByType<DhlDeShipModule>();
            DhlDeAccount dhlDeAccount = (DhlDeAccount)module.createEmptyAccount();

            dhlDeAccount.setUser(username);
            dhlDeAccount.setTestEnvironment(Properties.Settings.Default.Dev_UseDhlDeSandbox);
            dhlDeAccount.setAccountNumber(accountNumber);
            dhlDeAccount.setConsumerKey(consumerKey);
            dhlDeAccount.setConsumerSecret(consumerSecret);
            // The display name is generated by UtilsHelper.NextAccountName rather than entered by
            // the user.
            dhlDeAccount.setName(UtilsHelper.NextAccountName("Deutsche Post DHL"));

            try {
                bool validAccount = false;
                if (DefaultShipFrom.Instance.IsUS)
                {
                    validAccount = new com.nortetor.cordage.dhl.de.express.DhlExpressApi(dhlDeAccount).isAccountValid();
                }
                else
                {
                    // try to get an access token to verify
                    validAccount = !string.IsNullOrEmpty(new com.nortetor.cordage.dhl.de.eu.DhlDeEuApi(dhlDeAccount, module).getAccessToken());
                }

                if (validAccount) {
                    OnAccountAdded?.Invoke(dhlDeAccount);
                    // Close is dispatched because this method runs on a worker thread when started
                    // from Authenticate.
                    Dispatcher.Invoke(Close);
                    return true;
                }
            }
            catch (java.lang.Exception e) {
                // The log records the fixed message, a CRLF and the Java exception text; the
                // status line shows only the fixed message.
                Log.Error(string.Format("{0}\r\n{1}", LoginFailedMessage, e.toString()));
            }
            
            // Reached when the chosen check fails or after a caught java.lang.Exception; both
            // paths remove the unverified account.
            SetStatus(Status.InvalidAccount);
            module.removeAccount(dhlDeAccount);
            return false;
        }

        public async Task Authenticate()
        {
            if (_isAuthenticating)
            {
                return;
            }
            _isAuthenticating = true;
            try
            {
                string user = _userTextbox.Text;
                string accountNumber = _accountNumberTextbox.Text;
                string consumerKey = _consumerKeyTextbox.Password;
                // Both consumer fields are PasswordBoxes read through Password, while the user and
                // account number come from Text.
                string consumerSecret = _consumerSecretTextbox.Password;

                // The first blank or whitespace-only field stops the attempt and gets the only
                // warning balloon.
                if (string.IsNullOrWhiteSpace(user))
                {
                    ShowWarning("User is not set.", _userTextbox);
                    return;
                }

                if (string.IsNullOrWhiteSpace(accountNumber))
                {
                    ShowWarning("Account Number is not set.", _accountNumberTextbox);
                    return;
                }

                if (string.IsNullOrWhiteSpace(consumerKey))
                {
                    ShowWarning("Consumer Key is not set.", _consumerKeyTextbox);
                    return;
                }

                if (string.IsNullOrWhiteSpace(consumerSecret))
                {
                    ShowWarning("Consumer Secret is not set.", _consumerSecretTextbox);
                    return;
                }

                // Values are captured above because the worker thread cannot touch WPF controls;
                // VerifyAccount reports its outcome through the window, so its bool is discarded.
                await Task.Run(() => VerifyAccount(user, accountNumber, consumerKey, consumerSecret));
            }
            catch (Exception ex)
            {
                UIDiagnostic.Error(ex);
            }
            finally
            {
                // Runs on every exit path, including the early validation returns, so a later
                // attempt is never locked out.
                _isAuthenticating = false;
            }
        }

        private async void _signInButton_Click(object sender, RoutedEventArgs e) {
            await Authenticate();
        }

        void ShowWarning(string text, Control control) {
            Balloon balloon = new Balloon(this, control, text, BalloonType.Warning, 0, 0, true, false, true, null);
            balloon.Show();
        }

        /// <summary>
        /// This flag is shared by both secret boxes. Once either box shows the Caps Lock balloon,
        /// neither shows it again, since no handler here clears the flag.
        /// </summary>
        bool _capsLockWarn = false;
        private async void _consumerKeyTextbox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e) {

            // Requires exactly Toggled. Holding the Caps Lock key gives Down plus Toggled, so the
            // key's own press shows no balloon.
            if (Keyboard.GetKeyStates(Key.Capital) == KeyStates.Toggled && !_capsLockWarn) {
                ShowWarning("Caps Lock enabled", _consumerKeyTextbox);
                _capsLockWarn = true;
            }
            // Enter submits only when this box holds non-blank text; the remaining fields are
            // validated in Authenticate.
            if (e.Key == Key.Return && !string.IsNullOrWhiteSpace(_consumerKeyTextbox.Password)) {
                await Authenticate();
            }
        }

        private async void _consumerSecretTextbox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e) {

            if (Keyboard.GetKeyStates(Key.Capital) == KeyStates.Toggled && !_capsLockWarn) {
                ShowWarning("Caps Lock enabled", _consumerSecretTextbox);
                _capsLockWarn = true;
            }
            // Same rule as the key box: Enter submits only when the secret is non-blank.
            if (e.Key == Key.Return && !string.IsNullOrWhiteSpace(_consumerSecretTextbox.Password)) {
                await Authenticate();
            }
        }

        /// <summary>
        /// Process.Start hands the sign-up address to the system. Any failure, such as no handler
        /// for it, is reported through UIDiagnostic instead of escaping the click handler.
        /// </summary>
        private void _signUpDhlExpressAccount_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            try {
                Log.Info("Sign Up DHL Express Account link clicked");
                Process.Start("https://mydhl.express.dhl/gb/en/forms/open-account.html");
            }catch(Exception ex)
            {
                UIDiagnostic.Error(ex, "Unable to open Sign Up page of DHL Express");
            }
        }
    }
}
