/*
 * Collects carrier sign-in details in a dialog, checks them against the carrier's web API and, on
 * success, hands the new account to subscribers and closes the window. Authenticate reads and
 * validates the controls on the UI thread, then runs VerifyAccount on a worker thread so the
 * network check does not freeze the window. VerifyAccount fills an empty account from the shipping
 * module and reports progress through SetStatus, which marshals to the dispatcher. It then either
 * raises OnAccountAdded and closes, or shows the failure text and removes the account. The
 * _isAuthenticating flag keeps the button and the Enter key from starting overlapping checks.
 */
using com.nortetor.cordage.asendia;
using ReadyShipper.Cordage;
using ReadyShipper.Diagnostic;
using ReadyShipper.Properties;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using ReadyShipper.Model.Shipping;
using ReadyShipper.UserControls.Primitives;



namespace ReadyShipper.Windows.Settings.NewAccount
{
    public partial class AsendiaNewAccountWindow : BaseWindow
    {
        public const string LoginSuccessMessage = "Successfully Verified!";
        public const string LoginFailedMessage = "Asendia account wasn't verified. See logs for details.";
        public const string AccountTypeName = "Asendia";
        /// <summary>
        /// Stays set for the whole of Authenticate, so a second click or Enter press during a check
        /// returns at once.
        /// </summary>
        private bool _isAuthenticating = false;


        /// <summary>
        /// Defaults to the first processing location type's name, but Authenticate takes the
        /// location from the combo box's SelectedValue, not from this property.
        /// </summary>
        public string ProcessingLocation { get; set; } = AsendiaShipperAccount.ProcessLocationTypes[0].Name;

        /// <summary>
        /// When reached through Authenticate, this is raised on the worker thread running
        /// VerifyAccount, so handlers that touch UI must marshal themselves.
        /// </summary>
        public event Action<AsendiaAccount> OnAccountAdded;

        private enum Status
        {
            SigningIn = 0,
            InvalidAccount = 1,
            SignedOk = 2
        }

        public AsendiaNewAccountWindow() {
            InitializeComponent();
            DataContext = this;
            // Clearing the flag here lets the Caps Lock balloon appear again each time the
            // password box regains focus.
            _passwordTextbox.GotFocus += (object o, RoutedEventArgs e) =>
            {
                this._capsLockWarn = false;
            };

            _statusTextBlock.Visibility = Visibility.Hidden;
            Loaded += (o, e) => _accountNumberTextbox.Focus();
        }

        private void _buttonCancel_Click(object sender, RoutedEventArgs e) {
            DialogResult = false;
        }

        /// <summary>
        /// Every branch uses Dispatcher.Invoke because VerifyAccount calls this from a worker
        /// thread. Invoke waits for the update, so "Verifying..." is shown before the API call
        /// starts.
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
        /// This call blocks and returns true after OnAccountAdded has run and Close has been
        /// dispatched. A java.lang.Exception counts as a failed check, while other exception types
        /// leave before the failure status and removeAccount.
        /// </summary>
        public bool VerifyAccount(
            string username,
            string password,
            string accountNumber,
            string processingLocation)
        {
            SetStatus(Status.SigningIn);

            AsendiaShipModule module = CordageShippingModules.Instance.GetShippingModuleByType<AsendiaShipModule>();
            AsendiaAccount asendiaAccount = (AsendiaAccount)module.createEmptyAccount();

            asendiaAccount.setUsername(username);
            asendiaAccount.setPassword(password);
            asendiaAccount.setTestEnvironment(Properties.Settings.Default.Dev_UseAsendiaSandbox);
            asendiaAccount.setProcessingLocation(processingLocation);
            asendiaAccount.setAccountNumber(accountNumber);
            asendiaAccount.setName(UtilsHelper.NextAccountName(AccountTypeName));

            try
            {      
                var api = new com.nortetor.cordage.asendia.ws.AsendiaApi(asendiaAccount);

                if (api.isAccountValid())
                {
                    OnAccountAdded?.Invoke(asendiaAccount);
                    // Close must run on the UI thread. Because DialogResult is never set on
                    // success, callers learn of the account only through OnAccountAdded.
                    Dispatcher.Invoke(Close);
                    return true;
                }
            }
            catch (java.lang.Exception e)
            {
                // The log gets the fixed message, a CRLF and the exception text; the user sees
                // only the fixed message.
                Log.Error(string.Format("{0}\r\n{1}", LoginFailedMessage, e.toString()));
            }

            // Reached both when isAccountValid returns false and after a caught exception, so the
            // unverified account is always handed to module.removeAccount.
            SetStatus(Status.InvalidAccount);
            module.removeAccount(asendiaAccount);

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
                string username = _usernameTextbox.Text;
                string password = _passwordTextbox.Password;
                string accountNumber = _accountNumberTextbox.Text;
                // The value is cast to string, so any other value type throws here and ends up in
                // UIDiagnostic.
                string processLocation = (string)_processingLocationCombobox.SelectedValue;

                // Checks stop at the first blank or whitespace-only field, so each attempt shows
                // at most one balloon.
                if (string.IsNullOrWhiteSpace(username))
                {
                    ShowWarning("Username is not set.", _usernameTextbox);
                    return;
                }

                if (string.IsNullOrWhiteSpace(password))
                {
                    ShowWarning("Password is not set.", _passwordTextbox);
                    return;
                }
                
                if (string.IsNullOrWhiteSpace(accountNumber))
                {
                    ShowWarning("Account Number is not set.", _accountNumberTextbox);
                    return;
                }

                if (string.IsNullOrWhiteSpace(processLocation))
                {
                    ShowWarning("ProcessLocation is not set.", _processingLocationCombobox);
                    return;
                }

                // The values were copied to locals because the worker thread cannot read WPF
                // controls. The bool result is ignored because VerifyAccount updates the window
                // itself.
                await Task.Run(() => VerifyAccount(username, password, accountNumber, processLocation));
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

        private async void _signInButton_Click(object sender, RoutedEventArgs e) {
            await Authenticate();
        }

        void ShowWarning(string text, Control control)
        {
            Balloon balloon = new Balloon(this, control, text, BalloonType.Warning, 0, 0, true, false, true, null);
            balloon.Show();
        }

        bool _capsLockWarn = false;

        private async void _passwordTextbox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e) {

            // The state must equal Toggled exactly. While Caps Lock itself is held down its state
            // is Down plus Toggled, so pressing that key raises no balloon.
            if (Keyboard.GetKeyStates(Key.Capital) == KeyStates.Toggled && !_capsLockWarn)
            {
                ShowWarning("Caps Lock enabled", _passwordTextbox);
                _capsLockWarn = true;
            }
            // Enter submits only when the password is non-blank; the other fields are still
            // checked by Authenticate.
            if (e.Key == Key.Return && !string.IsNullOrWhiteSpace(_passwordTextbox.Password)) {
                await Authenticate();
            }
        }
    }
}
