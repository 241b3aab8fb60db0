/*
 * Shows a web page in a Gecko browser hosted inside the window and keeps navigation to addresses
 * that begin with the starting URL. The constructor stores the URL, shows the welcome text if any
 * and sets the title. The browser is built and navigated on the first Loaded event. Each completed
 * document is passed on through onDocumentCompleted, and the finalizer disposes the browser.
 */
using Gecko;
using Gecko.Events;
using System;
using System.Windows;
using System.Windows.Forms;

namespace ReadyShipper.Windows
{
    public partial class GeckoContentWindow : ChildWindow
    {
        public event EventHandler<GeckoDocumentCompletedEventArgs> onDocumentCompleted;

        private string _url;
        private GeckoWebBrowser _webBrowser;

        public GeckoContentWindow(string url, string welcomeText, string title)
        {
            this.InitializeComponent();
            this._url = url;

            if (!String.IsNullOrEmpty(welcomeText))
            {
                this.ExplanationText.Visibility = System.Windows.Visibility.Visible;
                this.ExplanationText.Content = welcomeText;
            }

            this.Title = title;
            this.Loaded += this.GeckoWindow_Loaded;
        }

        ~GeckoContentWindow()
        {
            _webBrowser?.Dispose();
            _webBrowser = null;
        }

        private void GeckoWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire more than once, and this guard stops a second browser from being
            // created.
            if (this._webBrowser != null) return;

            _webBrowser = new GeckoWebBrowser();
            _webBrowser.Size = new System.Drawing.Size(width: 1050, height: 700);

            _webBrowser.NoDefaultContextMenu = true;
            // Requests to open new windows are cancelled, so every page stays in this one browser.
            _webBrowser.CreateWindow += (s, args) => args.Cancel = true;
            _webBrowser.Navigating += Browser_Navigating;
            _webBrowser.DocumentCompleted += (sender1, e1) =>
            {
                onDocumentCompleted?.Invoke(sender1, e1);
            };
            _webBrowser.Navigate(this._url);

            // The WinForms browser control becomes the child of the Host element and shows inside
            // the WPF window.
            this.Host.Child = _webBrowser;
        }

        private void Browser_Navigating(object sender, GeckoNavigatingEventArgs e)
        {
            // This is a plain text prefix test against the exact string given to the constructor,
            // and any other address is cancelled before loading.
            if (!e.Uri.ToString().StartsWith(this._url))
            {
                e.Cancel = true;
            }
        }
    }
}
