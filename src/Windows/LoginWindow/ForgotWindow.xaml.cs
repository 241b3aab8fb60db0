using System;
using System.Windows;
using ReadyShipper.Utils;
using ReadyShipper.ViewModels.Login;

namespace ReadyShipper.Windows.LoginWindow
{
    /// <summary>
    /// Asks for the email of a forgotten password. The login window's browser is already on the
    /// reset page, and SendMailPasswordAsync submits the address there.
    /// </summary>
    public partial class ForgotWindow : ScalableWindow
    {
        private bool _exitOnClose = true;

        public ForgotWindow()
        {
            InitializeComponent();
            Closed += ForgotWindow_Closed;
        }

        private async void SendButton_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                await NavigationController.GetWindow<LoginView>().SendMailPasswordAsync(_emailTextbox.Text);
                DataContext = new EmailSentViewModel(_emailTextbox.Text);
            }
            catch(Exception ex)
            {
                UIDiagnostic.Error(ex);
            }
        }

        /// <summary>
        /// Shows the login window again with its browser back on the sign-in page.
        /// </summary>
        private void BackButton_OnClick(object sender, RoutedEventArgs e)
        {
            _exitOnClose = false;
            NavigationController.NavigateBack();
            NavigationController.GetWindow<LoginView>()?.ReloadStartPage();
        }

        /// <summary>
        /// The login window is hidden behind this one, so closing it any other way quits, as
        /// closing the login window does.
        /// </summary>
        private void ForgotWindow_Closed(object sender, EventArgs e)
        {
            if (_exitOnClose)
            {
                UtilsHelper.Exit();
            }
        }
    }
}
