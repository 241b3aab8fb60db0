/*
 * Lets the user test FTP credentials against an address and keep them. The dialog's data context
 * is an FtpLoginViewModel, which is filled from the auto-import settings when the dialog is built.
 * The login button asks the view model to list the directory at Url. Only a successful listing
 * writes the username, password and passive mode back to settings. The dialog then closes and
 * reports success; on failure it stays open and reports the failure.
 */
using System;
using System.Net;
using ReadyShipper.Utils;
using ReadyShipper.Utils.PropertyNotifiers;
using ReadyShipper.Windows.Dialogs.Information;

namespace ReadyShipper.Windows.Dialogs.FtpLogin
{
    public partial class FptLoginDialog
    {
        public FtpLoginViewModel ViewModel => (this.DataContext as FtpLoginViewModel).CheckNotNull();

        public FptLoginDialog()
        {
            InitializeComponent();
            // Url is not loaded from settings, so Login fails until Url has been set.
            ViewModel.InitFromSettings();
        }

        private void ButtonLogin_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            if (ViewModel.Login())
            {
                this.Close();
                new InformationDialog("Logged in successfully.", "FTP Login").ShowDialog();
            }
            else
            {
                new InformationDialog("Failed to login. Please check FTP credentials.","FTP Login").ShowDialog();
            }
        }
    }

    public class FtpLoginViewModel : PropertyNotifier
    {
        /// <summary>
        /// The timeout is in milliseconds, so each test gives up after three seconds.
        /// </summary>
        public const int FTP_REQUEST_TIMEOUT = 3000;
        
        private string _username;

        public string Username
        {
            get => _username;
            set
            {
                if (string.Equals(_username, value, StringComparison.Ordinal)) return;
                _username = value;
                OnPropertyChanged();
            }
        }

        private string _password;

        public string Password
        {
            get => _password;
            set
            {
                if (string.Equals(_password, value, StringComparison.Ordinal)) return;
                _password = value;
                OnPropertyChanged();
            }
        }

        private string _url;

        public string Url
        {
            get => _url;
            set
            {
                if (string.Equals(_url, value, StringComparison.Ordinal)) return;
                _url = value;
                // IsFtp is computed from Url, so its change is announced as well.
                OnPropertyChanged(nameof(IsFtp));
                OnPropertyChanged();
            }
        }

        private bool _passiveMode = true;

        public bool PassiveMode
        {
            get => _passiveMode;
            set
            {
                if (_passiveMode == value) return;
                _passiveMode = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// True for addresses that start with "ftp", compared case-sensitively; a null Url gives
        /// false.
        /// </summary>
        public bool IsFtp => Url?.StartsWith("ftp") == true;

        public void InitFromSettings()
        {
            Username = Cordage.Settings.Settings7.Instance.AutoimportFtpUsername;
            Password = Cordage.Settings.Settings7.Instance.AutoimportFtpPassword;
            PassiveMode = Cordage.Settings.Settings7.Instance.AutoimportFtpPassiveMode;
        }

        /// <summary>
        /// Writes back only the three fields that InitFromSettings reads; Url is not stored.
        /// </summary>
        public void Save()
        {
            Cordage.Settings.Settings7.Instance.AutoimportFtpUsername = Username;
            Cordage.Settings.Settings7.Instance.AutoimportFtpPassword = Password;
            Cordage.Settings.Settings7.Instance.AutoimportFtpPassiveMode = PassiveMode;

        }

        private bool Connect()
        {
            // If any field is empty, the attempt fails without a network call.
            if (string.IsNullOrEmpty(Username) || string.IsNullOrEmpty(Password) || string.IsNullOrEmpty(Url))
            {
                return false;
            }
            try
            {
                var request = (FtpWebRequest) WebRequest.Create(Url);
                // Listing the directory serves as the login test, because the server must accept
                // the credentials for the listing to succeed.
                request.Method = WebRequestMethods.Ftp.ListDirectory;
                request.UsePassive = PassiveMode;
                request.Timeout = FTP_REQUEST_TIMEOUT;
                request.Credentials = new NetworkCredential(Username, Password);

                // The response is disposed at once; getting it without an exception is the only
                // success signal.
                using (request.GetResponse())
                {
                    return true;
                }
            }
            // An address that is not an ftp:// URL fails like a refused login.
            catch (Exception e) when (e is WebException || e is UriFormatException || e is NotSupportedException || e is InvalidCastException)
            {
                return false;
            }
        }

        /// <summary>
        /// Settings are saved only after Connect succeeds, so a failed attempt leaves the stored
        /// credentials untouched.
        /// </summary>
        public bool Login()
        {
            if (!Connect())
            {
                return false;
            }
            Save();
            return true;
        }
    }
}
