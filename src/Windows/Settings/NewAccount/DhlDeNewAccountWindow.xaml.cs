/*
 * Collects user, signature, account number, API key and API secret for a carrier account, verifies
 * them off the UI thread and passes a working account to OnAccountAdded before closing the window.
 * Authenticate reads and validates the five fields on the UI thread, then runs VerifyAccount
 * through Task.Run. VerifyAccount fills an empty account from the shipping module and treats a
 * non-null getVersion result as proof the credentials work. Otherwise it shows the failure status
 * and removes the account. SetStatus marshals each update through the text block's dispatcher, and
 * _isAuthenticating keeps attempts from overlapping.
 */
using com.nortetor.cordage.dhl.de;
using ReadyShipper.Cordage;
using ReadyShipper.Diagnostic;
using ReadyShipper.Properties;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using ReadyShipper.Model;

namespace ReadyShipper.Windows.Settings.NewAccount
{
    public partial class DhlDeNewAccountWindow : BaseWindow
    {
        public const string LoginSuccessMessage = "Successfully Verified!";
        public const string LoginFailedMessage = "Account wasn't verified. See logs for details.";
        /// <summary>
        /// Set across all of Authenticate, so a second click or Enter press during a check returns
        /// immediately.
        /// </summary>
        private bool _isAuthenticating = false;

        /// <summary>
        /// Raised from the worker thread when VerifyAccount is reached through Authenticate;
        /// subscribers must dispatch any UI work.
        /// </summary>
        public event Action<DhlDeAccount> OnAccountAdded;

        private enum Status
        {
            SigningIn = 0,
            InvalidAccount = 1,
            SignedOk = 2
        }

        public DhlDeNewAccountWindow() {
            InitializeComponent();
            DataContext = this;
            // Only the signature box clears the Caps Lock flag. A warning raised from the API
            // secret box therefore is not repeated in either box until the signature box gets
            // focus again.
            _signatureTextbox.GotFocus += (object o, RoutedEventArgs e) =>
            {
                this._capsLockWarn = false;
            };

            _statusTextBlock.Visibility = Visibility.Hidden;
            Loaded += (o, e) => _userTextbox.Focus();
        }

        private void _buttonCancel_Click(object sender, RoutedEventArgs e) {
            DialogResult = false;
        }

        /// <summary>
        /// Dispatcher.Invoke blocks until the update runs, so "Verifying..." is visible before the
        /// API call begins on the worker thread.
        /// </summary>
        private void SetStatus(Status status) {
            switch (status) {
                case Status.SigningIn:
                    _statusTextBlock.Dispatcher.Invoke(() =>
                    {
                        _statusTextBlock.Visibility = Visibility.Visible;
                        _statusTextBlock.Text = "Verifying...";
                        _statusTextBlock.Foreground = Brushes.Black;
                    });
                    break;
                case Status.InvalidAccount:
                    _statusTextBlock.Dispatcher.Invoke(() =>
                    {
                        _statusTextBlock.Visibility = Visibility.Visible;
                        _statusTextBlock.Foreground = Brushes.Red;
                        _statusTextBlock.Text = LoginFailedMessage;
                    });
                    break;
                case Status.SignedOk:
                    _statusTextBlock.Dispatcher.Invoke(() =>
                    {
                        _statusTextBlock.Visibility = Visibility.Visible;
                        _statusTextBlock.Foreground = Brushes.Green;
                        _statusTextBlock.Text = LoginSuccessMessage;
                    });
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The password parameter is stored as the account's signature, and Authenticate passes the
        /// signature box's value here. Returns true after OnAccountAdded runs and Close is
        /// dispatched, and false otherwise.
        /// </summary>
        public bool VerifyAccount(string username, string password, string accountNumber, string apiKey, string apiSecret) {
            SetStatus(Status.SigningIn);

            DhlDeShipModule module = CordageShippingModules.Instance.GetShippingModuleByType<DhlDeShipModule>();
            DhlDeAccount dhlDeAccount = (DhlDeAccount)module.createEmptyAccount();

            dhlDeAccount.setUser(username);
            dhlDeAccount.setSignature(password);
            dhlDeAccount.setTestEnvironment(Properties.Settings.Default.Dev_UseDhlDeSandbox);
            dhlDeAccount.setAccountNumber(accountNumber);
            dhlDeAccount.setApiKey(apiKey);
            dhlDeAccount.setApiSecret(apiSecret);
            dhlDeAccount.setName(UtilsHelper.NextAccountName("Deutsche Post DHL"));

            try {
                var api = new DhlDeApi(dhlDeAccount);

                // getVersion acts as the credential check: any non-null result counts as verified,
                // and null falls through to the failure path.
                if (api.getVersion() != null) {
                    OnAccountAdded?.Invoke(dhlDeAccount);
                    Dispatcher.Invoke(Close);
                    return true;
                }
            }
            catch (java.lang.Exception e) {
                // The log holds the fixed message, a CRLF and the Java exception text; the user
                // sees only the fixed message.
                Log.Error(string.Format("{0}\r\n{1}", LoginFailedMessage, e.toString()));
            }

            // Shared by the null-version case and the caught-exception case; both remove the
            // account created above.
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
                string signature = _signatureTextbox.Password;
                string accountNumber = _accountNumberTextbox.Text;
                // The API key comes from a plain text box, while the signature and API secret come
                // from PasswordBoxes.
                string apiKey = _apiKeyTextbox.Text;
                string apiSecret = _apiSecretTextbox.Password;

                // Fields are checked in form order, and the first blank one ends the attempt with
                // a single balloon.
                if (string.IsNullOrWhiteSpace(user))
                {
                    ShowWarning("User is not set.", _userTextbox);
                    return;
                }

                if (string.IsNullOrWhiteSpace(signature))
                {
                    ShowWarning("Signature is not set.", _signatureTextbox);
                    return;
                }

                if (string.IsNullOrWhiteSpace(accountNumber))
                {
                    ShowWarning("Account Number is not set.", _accountNumberTextbox);
                    return;
                }

                if (string.IsNullOrWhiteSpace(apiKey))
                {
                    ShowWarning("Api Key is not set.", _apiKeyTextbox);
                    return;
                }

                if (string.IsNullOrWhiteSpace(apiSecret))
                {
                    ShowWarning("Api Secret is not set.", _apiSecretTextbox);
                    return;
                }

                // Locals are passed in because the worker thread cannot read controls, and the
                // bool result goes unused because VerifyAccount updates the window itself.
                await Task.Run(() => VerifyAccount(user, signature, accountNumber, apiKey, apiSecret));
            }
            catch (Exception ex)
            {
                UIDiagnostic.Error(ex);
            }
            finally
            {
                // Cleared on every exit, including the validation returns, so the form can always
                // be submitted again.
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

        bool _capsLockWarn = false;
        private async void _signatureTextbox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e) {

            // Requires exactly Toggled: with Caps Lock held down the state is Down plus Toggled,
            // so pressing that key shows nothing.
            if (Keyboard.GetKeyStates(Key.Capital) == KeyStates.Toggled && !_capsLockWarn) {
                ShowWarning("Caps Lock enabled", _signatureTextbox);
                _capsLockWarn = true;
            }
            // Enter submits only when the signature is non-blank; Authenticate still checks the
            // other fields.
            if (e.Key == Key.Return && !string.IsNullOrWhiteSpace(_signatureTextbox.Password)) {
                await Authenticate();
            }
        }

        private async void _apiSecretTextbox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e) {

            if (Keyboard.GetKeyStates(Key.Capital) == KeyStates.Toggled && !_capsLockWarn) {
                ShowWarning("Caps Lock enabled", _apiSecretTextbox);
                _capsLockWarn = true;
            }
            if (e.Key == Key.Return && !string.IsNullOrWhiteSpace(_apiSecretTextbox.Password)) {
                await Authenticate();
            }
        }
    }
}
