using System;
using ReadyShipper.Model;
using ReadyShipper.ReadyCloud;
using ReadyShipper.Utils;
using ReadyShipper.ViewModels;

namespace ReadyShipper.Windows.LoginWindow
{
    /// <summary>
    /// Shown instead of the login window when the account has several organizations. The chosen
    /// one completes the session begun with the view model's user and token.
    /// </summary>
    public partial class ChooseOrganizationsWindow : ScalableWindow
    {
        private bool _exitOnClose = true;

        public ChooseOrganizationsWindow(LoginViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            _chooseCompanyControl.CompanySelected += ChooseCompanyControl_CompanySelected;
            Closed += ChooseOrganizationsWindow_Closed;
        }

        public LoginViewModel ViewModel => ValidationHelper.CheckNotNull(DataContext as LoginViewModel);

        private void ChooseCompanyControl_CompanySelected(Organization organization)
        {
            Session.CurrentSession.Set(ViewModel.UserId, ViewModel.Token, organization.WrappedValue);
            // Cleared first, so closing this window on the way to the main window does not exit
            // the application.
            _exitOnClose = false;
            NavigationController.GetWindow<LoginView>().GoToMainWindow();
            Close();
        }

        /// <summary>
        /// The login window is hidden behind this one, so closing it without a choice quits, as
        /// closing the login window does.
        /// </summary>
        private void ChooseOrganizationsWindow_Closed(object sender, EventArgs e)
        {
            if (_exitOnClose)
            {
                UtilsHelper.Exit();
            }
        }
    }
}
