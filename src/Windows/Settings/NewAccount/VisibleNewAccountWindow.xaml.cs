/*
 * Dialog that takes an account number, pass phrase, API key and API secret, verifies them with a
 * REST login check, and raises OnAccountAdded with the new account on success. Authenticate reads
 * and validates all four values on the UI thread, then runs VerifyAccount through ThreadFactory; a
 * guard flag keeps a second click or Enter press from starting a parallel run. VerifyAccount
 * builds and names an account from the shipping module, and on a failed login removes it again and
 * shows a red status; on success it raises the event and closes the window.
 */
using com.nortetor.cordage.plugins;
using com.nortetor.cordage.visible;
using com.nortetor.cordage.visible.ws;
using ReadyShipper.Cordage;
using ReadyShipper.Cordage.Settings;
using ReadyShipper.Diagnostic;
using ReadyShipper.Utils;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace ReadyShipper.Windows.Settings.NewAccount
{
    public partial class VisibleNewAccountWindow : ChildWindow
    {
        /// <summary>
        /// Set once the Caps Lock warning appears and cleared each time the password box gets
        /// focus, so the warning shows at most once per focus.
        /// </summary>
        private bool _capsLockWarn = false;
        private bool _isAuthenticating = false;
        public const string LoginSuccessMessage = "Successfully Verified!";
        public const string LoginFailedMessage = "Visible account wasn't verified. See logs for details.";
        public const string AccountTypeName = "Visible";

        public bool IsDeveloperMenuEnable => Settings7.IsDeveloperMenuEnabled;

        public event Action<VisibleAccount> OnAccountAdded;

        private enum Status
        {
            SigningIn,
            InvalidAccount,
            SignedOk
        }

        public VisibleNewAccountWindow()
        {
            Log.Info("Creating VisibleNewAccountWindow...");
            InitializeComponent();
            // Bindings in the window resolve against its own properties, such as
            // IsDeveloperMenuEnable.
            DataContext = this;
            _passwordTextbox.GotFocus += (o, e) =>
            {
                _capsLockWarn = false;
            };

            _statusTextBlock.Visibility = Visibility.Hidden;

            Loaded += (o, e) =>
            {
                _accountNumberTextbox.Focus();
            };

            MouseDown += (o, e) =>
            {
                if (e.ChangedButton == System.Windows.Input.MouseButton.Left)
                {
                    try
                    {
                        this.DragMove();
                    }
                    catch
                    {
                        //? WPF throws superfluous exception (not informative)
                    }
                }
            };
        }

        private void _buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            Log.Info($"Cancel button clicked in {this.GetType().Name}. Close.");
            // Closes a window shown with ShowDialog and makes that call return false.
            DialogResult = false;
        }

        private void SetStatus(Status status)
        {
            switch (status)
            {
                case Status.SigningIn:
                    // Each branch goes through the text block's Dispatcher so VerifyAccount can
                    // report progress from the ThreadFactory work; Invoke blocks until the change
                    // is applied.
                    _statusTextBlock.Dispatcher.Invoke(new Action(() =>
                    {
                        _statusTextBlock.Visibility = Visibility.Visible;
                        _statusTextBlock.Text = "Verifying...";
                        _statusTextBlock.Foreground = System.Windows.Media.Brushes.Blue;
                    }));
                    break;

                case Status.InvalidAccount:
                    _statusTextBlock.Dispatcher.Invoke(new Action(() =>
                    {
                        _statusTextBlock.Visibility = Visibility.Visible;
                        _statusTextBlock.Foreground = System.Windows.Media.Brushes.Red;
                        _statusTextBlock.Text = LoginFailedMessage;
                    }));
                    break;

                case Status.SignedOk:
                    _statusTextBlock.Dispatcher.Invoke(new Action(() =>
                    {
                        _statusTextBlock.Visibility = Visibility.Visible;
                        _statusTextBlock.Foreground = System.Windows.Media.Brushes.Green;
                        _statusTextBlock.Text = LoginSuccessMessage;
                    }));
                    break;
            }
        }

        /// <summary>
        /// Pass account number, passPhrase (password) and API credentials to Visible web-service for verification.
        /// If verified, call OnAccountAdded event.
        /// </summary>
        public bool VerifyAccount(string accountNumber, string passPhrase, string apiKey, string apiSecret)
        {
            SetStatus(Status.SigningIn);

            VisibleShipModule module = CordageShippingModules.Instance.GetShippingModuleByType<VisibleShipModule>();

            VisibleAccount account = (VisibleAccount)module.createEmptyAccount();
            account.setUsername(accountNumber);
            account.setPassword(passPhrase);
            account.setTestEnvironment(ReadyShipper.Properties.Settings.Default.Dev_UseVisibleSandbox);
            account.setProdApiKey(apiKey);
            account.setProdApiSecret(apiSecret);
            // NextAccountName derives the display name from AccountTypeName before the login check
            // runs.
            account.setName(UtilsHelper.NextAccountName(AccountTypeName));

            try
            {
                // The check is judged only by whether it throws; only Java-side exceptions are
                // caught here, so other exceptions go on to Authenticate.
                VisibleRestApi restApi = new VisibleRestApi(account);
                restApi.checkLogin();

            }
            catch (java.lang.Exception e)
            {
                Log.Error($"{LoginFailedMessage}\r\n{e.toString()}");
                SetStatus(Status.InvalidAccount);
                // The account was created by the module, so it is handed back to removeAccount
                // before returning false.
                module.removeAccount(account);

                return false;
            }
            
            // Reached only when checkLogin did not throw; subscribers see the account while the
            // window is still open, and Close is sent through Dispatcher because this runs in the
            // ThreadFactory work.
            OnAccountAdded?.Invoke(account);

            Dispatcher.Invoke(new Action(() =>
            {
                Close();
            }));

            return true;
        }

        public async Task<bool> Authenticate()
        {
            // Repeated calls, from a click or an Enter press during verification, return false at
            // once.
            if (_isAuthenticating)
            {
                return false;
            }
            _isAuthenticating = true;
            try
            {
                string username = _accountNumberTextbox.Text;
                // Password boxes give their text through Password, not Text; all four values are
                // read on the UI thread before the work starts.
                string password = _passwordTextbox.Password;
                string apiKey = _apiKeyTextbox.Text;
                string apiSecret = _apiSecretTextbox.Password;

                // Checks run in field order and stop at the first blank one, so each attempt shows
                // at most one warning balloon.
                if (string.IsNullOrWhiteSpace(username))
                {
                    ShowWarning("Username not set", _accountNumberTextbox);
                    return false;
                }

                if (string.IsNullOrWhiteSpace(password))
                {
                    ShowWarning("Password not set", _passwordTextbox);
                    return false;
                }

                if (string.IsNullOrWhiteSpace(apiKey))
                {
                    ShowWarning("API Key not set", _apiKeyTextbox);
                    return false;
                }

                if (string.IsNullOrWhiteSpace(apiSecret))
                {
                    ShowWarning("API Secret not set", _apiSecretTextbox);
                    return false;
                }

                bool result = false;
                // The lambda sets the captured result, which is read once the await returns.
                await Diagnostic.ErrorHandling.ThreadFactory.Instance.Start(() =>
                {
                    result = VerifyAccount(username, password, apiKey, apiSecret);
                });

                return result;
            }
            catch (Exception ex)
            {
                UIDiagnostic.Error(ex);
                return false;
            }
            finally
            {
                _isAuthenticating = false;
            }
        }


        private async void _signInButton_Click(object sender, RoutedEventArgs e)
        {
            Log.Info($"Sign-in to {AccountTypeName} button clicked");
            await Authenticate();
        }

        private void ShowWarning(string text, System.Windows.Controls.Control textBox)
        {
            var balloon = new Balloon(this, textBox, text, BalloonType.Warning, autoClose: false);
            balloon.Show();
        }

        private async void _passwordTextbox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // The exact match with Toggled skips the warning while Caps Lock itself is held down,
            // when the state also includes Down.
            if (Keyboard.GetKeyStates(Key.Capital) == KeyStates.Toggled && _capsLockWarn == false)
            {
                ShowWarning("Caps Lock enabled", _passwordTextbox);
                _capsLockWarn = true;
            }

            // Enter submits only with a non-blank password; the guard in Authenticate drops
            // repeats while a run is pending.
            if (e.Key == Key.Return && !string.IsNullOrWhiteSpace(_passwordTextbox.Password))
            {
                await Authenticate();
            }
        }

        private void _signUpAccount_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Any failure to launch the page is reported through UIDiagnostic instead of being
                // thrown.
                Process.Start("https://portal.packagehub.com/invitation?SignupKey=YOUR_SIGNUP_KEY");
            }
            catch (Exception ex)
            {
                UIDiagnostic.Error(ex, "Unable to open Sign Up page");
            }
        }

        private void _apiKeysInfo_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Process.Start("https://support.packagehub.com/hc/en-us/articles/360045641794-Accessing-Your-API-Key-and-API-Secret");
            }
            catch (Exception ex)
            {
                UIDiagnostic.Error(ex, "Unable to open API key/secret page");
            }
        }
    }
}
