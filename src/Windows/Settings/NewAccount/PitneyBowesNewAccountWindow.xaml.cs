/*
 * Dialog that takes a username and password, checks them with the shipping module, and raises
 * OnAccountAdded with the new account on success. A sign-in click runs Authenticate on the UI
 * thread, which validates the fields, reads their text and hands it to VerifyPitneyBowesAccount
 * through ThreadFactory. That method builds an account from the module and authorizes it, then
 * either raises the event and closes the window or removes the account and shows a red status.
 * SetStatus goes through the dispatcher so it can be called from the verification work.
 */
using com.nortetor.cordage.pitneybowes;
using com.nortetor.cordage.pitneybowes.shippingmodule;
using com.nortetor.cordage.plugins;
using ReadyShipper.Cordage;
using ReadyShipper.Diagnostic;
using ReadyShipper.Diagnostic.ErrorHandling;
using ReadyShipper.Utils;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace ReadyShipper.Windows.Settings.NewAccount
{
    public partial class PitneyBowesNewAccountWindow : ChildWindow
    {
        public const string LoginSuccessMessage = "Successfully Verified!";
        /// <summary>
        /// As a field rather than a constant, its current value is what SetStatus shows and what
        /// the failure log starts with.
        /// </summary>
        public string LoginFailedMessage = "Failed to verify Pitney Bowes account. See logs for details.";

        public event Action<PitneyBowesAccount> OnAccountAdded;

        /// <summary>
        /// Stops Authenticate from starting a second run while one is pending, such as a second
        /// click during verification; the finally block in Authenticate resets it.
        /// </summary>
        private bool _isAuthenticating = false;

        private enum Status
        {
            SigningIn,
            InvalidAccount,
            SignedOk
        }

        public PitneyBowesNewAccountWindow()
        {
            Log.Info("Creating PitneyBowesNewAccountWindow...");
            InitializeComponent();

            // Hidden rather than Collapsed, so the text block keeps its space in the layout before
            // the first status appears.
            _statusTextBlock.Visibility = Visibility.Hidden;

            Loaded += (o, e) =>
            {
                _usernameTextbox.Focus();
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
            Log.Info("Cancel button clicked in Pitney Bowes Window. Close.");
            // Setting DialogResult closes a window shown with ShowDialog and makes that call
            // return false.
            DialogResult = false;
        }

        private void _signUpPitneyBowesAccount_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Log.Info("Sign Up Pitney Bowes Account link clicked");
                // The sandbox setting picks which sign-up link the module returns; Win32Exception
                // covers the system failing to open it.
                Process.Start(PitneyBowesShipModule.getSignUpLink(Properties.Settings.Default.Dev_UsePitneyBowesSandbox));
            }
            catch (Win32Exception ex)
            {
                UIDiagnostic.Error(ex, "Unable to open Sign Up page");
            }
        }

        private void SetStatus(Status status)
        {
            switch (status)
            {
                case Status.SigningIn:
                    // Each branch goes through the text block's Dispatcher so calls from the
                    // ThreadFactory work still update the control on its own thread; Invoke waits
                    // until the change is made.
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
        /// Pass username, password to Pitney Bowes web-service for verification.
        /// If verified, call OnAccountAdded event.
        /// </summary>
        public bool VerifyPitneyBowesAccount(string username, string password)
        {
            SetStatus(Status.SigningIn);

            PitneyBowesShipModule module = CordageShippingModules.Instance.GetShippingModuleByType<PitneyBowesShipModule>();
            // A fresh account from the module; the sandbox flag comes from the same setting the
            // sign-up link uses.
            PitneyBowesAccount account = (PitneyBowesAccount)module.createEmptyAccount();
            account.setUsername(username);
            account.setPassword(password);
            account.setTestEnvironment(ReadyShipper.Properties.Settings.Default.Dev_UsePitneyBowesSandbox);

            try
            {
                // Only the check on the result matters here; the value itself is discarded.
                var _ = module.authorizeMerchant(account).CheckNotNull();
                // Subscribers get the account while the window is still open; Close is sent
                // through Dispatcher because this runs inside the ThreadFactory work.
                OnAccountAdded?.Invoke(account);
                Log.Info("User successfully signed in to Pitney Bowes");
                Dispatcher.Invoke(Close);
                return true;
            }
            catch (PitneyBowesException ex)
            {
                Log.Error($"{LoginFailedMessage}\r\n{ex.toString()}");
                SetStatus(Status.InvalidAccount);
                // PitneyBowesException is handled here; other exceptions also remove the account,
                // then reach Authenticate, which reports them and returns false.
                module.removeAccount(account);

                return false;
            }
            catch (Exception)
            {
                SetStatus(Status.InvalidAccount);
                module.removeAccount(account);
                // A bare throw keeps the original stack trace for the handler in Authenticate.
                throw;
            }
        }

        public async Task<bool> Authenticate()
        {
            // A call made while another is running returns false at once.
            if (_isAuthenticating)
            {
                return false;
            }
            _isAuthenticating = true;
            try
            {
                if (string.IsNullOrWhiteSpace(_usernameTextbox.Text))
                {
                    ShowWarning("Pitney Bowes Account Username not set", _usernameTextbox);
                    return false;
                }

                if (string.IsNullOrWhiteSpace(_passwordTextbox.Text))
                {
                    ShowWarning("Pitney Bowes Account Password not set", _passwordTextbox);
                    return false;
                }

                bool result = false;

                // The text is read here on the UI thread, so the verification work only receives
                // plain strings and never touches the text boxes.
                var userName = _usernameTextbox.Text;
                var password = _passwordTextbox.Text;

                // The lambda writes into the local result, which is read after the await
                // completes.
                await ThreadFactory.Instance.Start(() =>
                {
                    result = VerifyPitneyBowesAccount(userName, password);
                });

                return result;
            }
            catch (Exception e)
            {
                UIDiagnostic.Error(e);
                return false;
            }
            finally
            {
                _isAuthenticating = false;
            }
        }

        private async void _signInButton_Click(object sender, RoutedEventArgs e)
        {
            Log.Info("Add to Pitney Bowes button clicked");
            await Authenticate();
        }

        private void ShowWarning(string text, System.Windows.Controls.Control textBox)
        {
            var balloon = new Balloon(this, textBox, text, BalloonType.Warning, autoClose: false);
            balloon.Show();
        }
    }
}
