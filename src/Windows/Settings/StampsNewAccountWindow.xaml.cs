using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using com.nortetor.cordage.model;
using com.nortetor.cordage.stamps;
using ReadyShipper.App;
using ReadyShipper.Diagnostic;
using ReadyShipper.Diagnostic.ErrorHandling;
using ReadyShipper.Windows.Settings.NewAccount;

namespace ReadyShipper.Windows.Settings
{
    /// <summary>
    /// Adds a Stamps.com account: the username and password are checked by asking Stamps.com for the
    /// postage balance, and only an account that answers is kept. New users can sign up from here.
    /// </summary>
    public partial class StampsNewAccountWindow : ChildWindow
    {
        public const string AccountTypeName = "Stamps.com";
        public const string LoginFailedMessage = "Stamps.com account wasn't verified. See logs for details.";

        /// <summary>
        /// Raised with the verified account, from the worker thread that checked it.
        /// </summary>
        public event Action<StampsAccount> OnAccountAdded;

        public StampsNewAccountWindow()
        {
            InitializeComponent();

            Loaded += (o, e) => _usernameTextbox.Focus();
        }

        private void SetStatus(string text, Brush brush)
        {
            _statusTextBlock.Dispatcher.Invoke(() =>
            {
                _statusTextBlock.Visibility = Visibility.Visible;
                _statusTextBlock.Foreground = brush;
                _statusTextBlock.Text = text;
            });
        }

        /// <summary>
        /// Runs off the UI thread. An account that fails the check is removed from the module again.
        /// </summary>
        private bool VerifyAccount(string username, string password)
        {
            SetStatus("Verifying...", Brushes.Blue);

            var module = ReadyShipperApplication.CoreShipService.getStampsShipModule();
            var account = (StampsAccount)module.createEmptyAccount();
            account.setUsername(username);
            account.setPassword(password);
            account.setName(UtilsHelper.NextAccountName(AccountTypeName));

            try
            {
                module.getPostageBalance(account);
                if (account.getState() == AccountState.UPDATED)
                {
                    OnAccountAdded?.Invoke(account);
                    Dispatcher.Invoke(Close);
                    return true;
                }
            }
            catch (Exception e)
            {
                e.Log(LoginFailedMessage);
            }

            SetStatus(LoginFailedMessage, Brushes.Red);
            module.removeAccount(account);
            return false;
        }

        private async void _signInButton_Click(object sender, RoutedEventArgs e)
        {
            Log.Info($"Add {AccountTypeName} account button clicked");

            if (string.IsNullOrWhiteSpace(_usernameTextbox.Text))
            {
                new Balloon(this, _usernameTextbox, "Username not set", BalloonType.Warning, autoClose: false).Show();
                return;
            }

            if (string.IsNullOrWhiteSpace(_passwordTextbox.Password))
            {
                new Balloon(this, _passwordTextbox, "Password not set", BalloonType.Warning, autoClose: false).Show();
                return;
            }

            // Read on the UI thread; the worker must not touch the boxes.
            var username = _usernameTextbox.Text;
            var password = _passwordTextbox.Password;
            try
            {
                await ThreadFactory.Instance.Start(() => VerifyAccount(username, password));
            }
            catch (Exception ex)
            {
                UIDiagnostic.Error(ex);
            }
        }

        private void _signUpAccount_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Log.Info($"Sign Up {AccountTypeName} Account link clicked");
            new StampsSignUpWindow().ShowDialog();
        }

        private void _buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
