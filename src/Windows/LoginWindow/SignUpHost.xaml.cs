/*
 * Scalable window that hosts an existing WebView2 for sign-up and, when closed, clears cookies
 * through the open login view.
 */
using System.Windows;
using Microsoft.Web.WebView2.Wpf;
using ReadyShipper.Utils;
using ReadyShipper.ViewModels.Login;
using SysWin = System.Windows;
using SysCtrl = System.Windows.Controls;

namespace ReadyShipper.Windows.LoginWindow
{
    public partial class SignUpHost : ScalableWindow
    {
       public SignUpHost()
        {
            InitializeComponent();
            
           Closed += NewFacebookHostNone_Closed;
        }
        
        private void NewFacebookHostNone_Closed(object sender, System.EventArgs e)
        {
           NavigationController.GetWindow<ILoginView>()?.RemoveCookies();
        }

        public SignUpHost AssignWebBrowser(WebView2 browser)
        {
           // A host that already holds a child is returned unchanged; otherwise the browser is
           // first taken out of its parent panel, since a WPF element can have only one parent.
           if (MainHost.Children.Count != 0)
           {
              return this;
           }

           ((browser.Parent as SysCtrl.Panel))?.Children.Remove(browser);

            MainHost.Children.Add(browser);

            return this;
        }
    }
}
