using System;
using System.Windows.Controls;
using Microsoft.Web.WebView2.Wpf;
using ReadyShipper.Utils;
using ReadyShipper.ViewModels.Login;

namespace ReadyShipper.Windows.LoginWindow.SignUpPageControls
{
    /// <summary>
    /// Shows the login window's browser while the user signs in on the Google page. The login
    /// window keeps handling the browser's pages and closes this host once the token arrives.
    /// </summary>
    public partial class GoogleHost : ScalableWindow
    {
        public GoogleHost(WebView2 browser)
        {
            InitializeComponent();

            // A WPF element has only one parent, so the browser leaves its old panel first.
            (browser.Parent as Panel)?.Children.Remove(browser);
            MainHost.Children.Add(browser);

            // Closing removes the login window's cookies, as SignUpHost does.
            Closed += GoogleHost_Closed;
        }

        private void GoogleHost_Closed(object sender, EventArgs e)
        {
            NavigationController.GetWindow<ILoginView>()?.RemoveCookies();
        }
    }
}
