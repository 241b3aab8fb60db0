/*
 * Runs a login window that hosts one WebView2 browser on an OAuth2 authorize page and signs the
 * user in through that page. The native ID and password boxes are typed into the page's login form
 * by script. The Google and Facebook buttons click the page's own buttons and then move the
 * browser into a separate host window. NavigationStarting screens every navigation against a host
 * and path whitelist, and DOMContentLoaded inspects each loaded page to decide what happens next:
 * organization choice, main window, payment prompt, error text or a restart. _gridWeb_Loaded must
 * run first, because every other handler depends on the CoreWebView2 it creates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using Microsoft.Web.WebView2.Core;
using com.nortetor.cordage.readycloud;
using ReadyShipper.App;
using ReadyShipper.Model;
using ReadyShipper.ReadyCloud;
using ReadyShipper.Utils;
using ReadyShipper.Utils.UI;
using ReadyShipper.ViewModels;
using ReadyShipper.ViewModels.Login;
using ReadyShipper.Windows.Dialogs.Confirmation;
using ReadyShipper.Windows.LoginWindow.SignUpPageControls;
using Env = ReadyShipper.Env;

namespace ReadyShipper.Windows.LoginWindow
{
    public partial class LoginView: ILoginView
    {
        /// <summary>
        /// When true, the window widens by 700, the dev grid is used, the browser grid's visibility
        /// is never changed, and DevTools opens after the first navigation.
        /// </summary>
        private bool _isDevMode = false;
        private readonly ReadyShipperApplication _app;

        /// <summary>
        /// Compared exactly against Uri.Host, both in the whitelist and in the page clean-up
        /// checks.
        /// </summary>
        private const string GOOGLE_ACCOUNTS_HOST = "accounts.google.com";
        private const string FACEBOOK_HOST = "www.facebook.com";

        /// <summary>
        /// One browser instance serves the whole window; it is moved between GridWeb and the host
        /// windows and disposed when this window closes.
        /// </summary>
        private readonly Microsoft.Web.WebView2.Wpf.WebView2 _webView;

        public LoginView(ReadyShipperApplication app)
        {
            // Captured on the constructing UI thread so the throttled wake-up, which fires on a
            // pool thread, can run WakeUpWebView back on this context.
            _uiContext = SynchronizationContext.Current;

            _app = app;

            Log.Info("Creating Web Login Window...");

            InitializeComponent();
            DataContext = new LoginViewModel();
            if (_isDevMode)
            {
                Width += 700;
                _gridWebDev.Width = 700;
            }
            _webView = new Microsoft.Web.WebView2.Wpf.WebView2();
            // Created here so RequestWebBrowserWakingUp always has a subject to push into, even
            // before the grid loads.
            _wakeUpSubject = CreateWebBrowserWakeUpSubject();

            Closed += LoginView_Closed;
        }

        private void LoginView_Closed(object sender, EventArgs e)
        {
            // Clearing the flag makes any wake-up still waiting out its throttle return early
            // instead of opening a host window after close.
            _isWakingUpStillActual = false;
            _webView.Dispose();
            // Stays true unless GoToMainWindow cleared it, so closing the login window any other
            // way ends the application.
            if(_exitOnClose)
            {
                UtilsHelper.Exit();
            }
        }

        /// <summary>
        /// Dev mode uses the wider side grid so the page stays visible next to the native form.
        /// </summary>
        private Grid GridWeb => _isDevMode ? _gridWebDev : _gridWebBase;

        /// <summary>
        /// DataContext is set to a LoginViewModel in the constructor and is checked on each access.
        /// </summary>
        public LoginViewModel ViewModel => ValidationHelper.CheckNotNull(DataContext as LoginViewModel);
        private bool _exitOnClose = true;

        /// <summary>
        /// In dev mode the browser must stay visible, so hide and show requests are ignored.
        /// </summary>
        private void ChangeGridVisibility(Visibility value)
        {
            if (_isDevMode == true)
                return;
            GridWeb.Visibility = value;
        }

        /// <summary>
        /// May be raised for either grid, so only the active grid is handled, and only once. The
        /// order matters: the control is added to the tree, the environment uses
        /// Env.WebView2Directory as its user data folder, and once EnsureCoreWebView2Async
        /// completes CoreWebView2 exists. Cookies are then cleared so no earlier session skips the
        /// form, and handlers are attached before the first Navigate so NavigationStarting sees it.
        /// </summary>
        private async void _gridWeb_Loaded(object sender, RoutedEventArgs e)
        {
            if (!object.Equals(sender, GridWeb))
                return;
            if (_isGridLoaded == true)
                return;
            _isGridLoaded = true;
            GridWeb.Children.Add(_webView);
            var webView2Environment = await CoreWebView2Environment.CreateAsync(null, Env.WebView2Directory);
            await _webView.EnsureCoreWebView2Async(webView2Environment);
            RemoveCookies();
            ChangeGridVisibility(Visibility.Hidden);
            SubscribeEvents();
            _webView.CoreWebView2.Navigate(ReadyCloudApi.GetOAuth2AuthorizeURL());
            if (_isDevMode)
            {
                _webView.CoreWebView2.OpenDevToolsWindow();
            }
        }

        /// <summary>
        /// Clearing _exitOnClose first keeps the Closed handler from exiting the app while the main
        /// window takes over.
        /// </summary>
        public void GoToMainWindow()
        {
            NativeSettings.SaveReadyCloudCredentials();
            _exitOnClose = false;
            _app.ShowMainWindow(this);
        }

        /// <summary>
        /// Maps an allowed host to its allowed paths. A null set admits any path on that host; a
        /// set requires an exact, case-sensitive LocalPath match, so "/accounts/login" without the
        /// trailing slash is refused. Hosts also match their one-label country variants through
        /// IsCountryVariantOf.
        /// </summary>
        private readonly Dictionary<string, HashSet<string>> _whiteList =
            new Dictionary<string, HashSet<string>>
            {
                {
                    ReadyCloudApi.GetEndPointHost(),
                    new HashSet<string>
                    {
                        "/accounts/login/",
                        "/api/v1/oauth2/authorize",
                        "/api/v1/oauth2/auth_code",
                        "/login/google-oauth2/",
                        "/login/facebook/",
                        "/accounts/login/reset-password/",
                        "/accounts/signup/",
                        @"/complete/google-oauth2/"
                    }
                },
                { GOOGLE_ACCOUNTS_HOST, null },
                { FACEBOOK_HOST, null },
                { @"l.facebook.com", null },
				{ "challenges.cloudflare.com" , null}
            };

        /// <summary>
        /// Zero organizations, or a null list, throws. More than one opens the organization chooser
        /// with the user and token. Exactly one stores the session with that organization and shows
        /// the main window. The busy state is cleared after either branch.
        /// </summary>
        public void ApplyAccessTokenAndGoNext(string user, string accessToken)
        {
            var organizations = ReadyCloudApi.AuthenticateAndLoadAllOrganizations(accessToken);
            if(organizations == null || organizations.Count == 0)
                throw new InvalidOperationException("Account doesn't have any organizations.");

            if(organizations.Count > 1)
            {
                ViewModel.GoToOrganizationsWindow(user, accessToken, organizations);
                NavigationController.NavigateTo(new ChooseOrganizationsWindow(ViewModel));
                NavigationController.HardCloseOpenedWindows();
            }
            else
            {
                Session.CurrentSession.Set(user, accessToken, organizations.First().WrappedValue);
                NavigationController.HardCloseOpenedWindows();
                GoToMainWindow();
            }

            IsEnabled = true;
            loadingIndicator.IsActive = false;
        }

        /// <summary>
        /// Each handler is removed before it is added, so calling this again never doubles a
        /// subscription. NavigationCompleted is taken from the WPF control, while the other events
        /// come from the core.
        /// </summary>
        private void SubscribeEvents()
        {
            if (_webView.CoreWebView2 == null)
                return;
            _webView.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
            _webView.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
            _webView.CoreWebView2.DOMContentLoaded -= WebBrowserCore_DOMContentLoaded;
            _webView.CoreWebView2.DOMContentLoaded += WebBrowserCore_DOMContentLoaded;
            _webView.CoreWebView2.NavigationStarting -= WebBrowser_NavigationStarting;
            _webView.CoreWebView2.NavigationStarting += WebBrowser_NavigationStarting;
            _webView.NavigationCompleted -= WebBrowser_NavigationCompleted;
            _webView.NavigationCompleted += WebBrowser_NavigationCompleted;
            _webView.CoreWebView2.FrameNavigationCompleted -= CoreWebView2_WithCaptcha_FrameNavigationCompleted;
            _webView.CoreWebView2.FrameNavigationCompleted += CoreWebView2_WithCaptcha_FrameNavigationCompleted;
        }

        /// <summary>
        /// Opens the challenge only while the browser still sits in the login grid, not in a host
        /// window, and only on the login page. It also requires the iframe found by selector to
        /// have a src on the challenges host; without one, nothing happens.
        /// </summary>
        private async void CoreWebView2_WithCaptcha_FrameNavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            var wv2 = (CoreWebView2)sender;
            var url = wv2.Source;
            if (_webView.Parent != GridWeb)
                return;
            if (url.StartsWith(ReadyCloudApi.GetLoginURL()) == false)
                return;
            var iframeSrc = await wv2.RetrieveControlPropertyBySelector("iframe", "src");
            if (string.IsNullOrWhiteSpace(iframeSrc))
                return;
            if (iframeSrc.StartsWith($"https://challenges.cloudflare.com/") == false)
                return;
            RequestWebBrowserWakingUp();
        }

        /// <summary>
        /// Set once by _gridWeb_Loaded so the browser is added to the grid and initialised a single
        /// time.
        /// </summary>
        private volatile bool _isGridLoaded;

        /// <summary>
        /// Quiet period the throttle waits before showing the browser for a challenge.
        /// </summary>
        private const byte WEB_BROWSER_WAKING_UP_INITIAL_DELAY_IN_SECONDS = 5;
        /// <summary>
        /// Set by each wake-up request and cleared by any navigation start or by closing the
        /// window; WakeUpWebView acts only while it is still true.
        /// </summary>
        private volatile bool _isWakingUpStillActual;
        private readonly SynchronizationContext _uiContext;
        private readonly ISubject<byte> _wakeUpSubject;

        /// <summary>
        /// Synchronize serialises OnNext calls coming from pool tasks. Throttle passes on a value
        /// only after 5 seconds with no newer request. For example, requests at 0, 2 and 3 seconds
        /// produce a single wake-up at about 8 seconds. The delayed call is then sent to the
        /// captured UI context.
        /// </summary>
        private ISubject<byte> CreateWebBrowserWakeUpSubject()
        {
            var subject = Subject.Synchronize(new Subject<byte>());
            subject
                .ObserveOn(TaskPoolScheduler.Default)
                .Throttle(TimeSpan.FromSeconds(WEB_BROWSER_WAKING_UP_INITIAL_DELAY_IN_SECONDS))
                .Subscribe(p =>
                {
                    var task = new Task(() =>
                        _uiContext.SendIfContextExists(x =>
                        {
                            WakeUpWebView();
                        }));
                    task.Start();
                });
            return subject;
        }

        /// <summary>
        /// The flag is set before the value is pushed, and the push runs on a pool task so the UI
        /// thread calling this does not wait on the subject.
        /// </summary>
        public void RequestWebBrowserWakingUp()
        {
            _isWakingUpStillActual = true;
            var task = new Task(() =>
            {
                _wakeUpSubject.OnNext(0);
            });
            task.Start();
        }

        /// <summary>
        /// Shows the browser in a SignUpHost window so the user can act on the challenge. A
        /// one-shot NavigationStarting handler is attached so the next navigation brings the
        /// browser back to the grid.
        /// </summary>
        private void WakeUpWebView()
        {
            if (_isWakingUpStillActual == false)
                return;
            if (_webView.CoreWebView2 == null)
                return;
            var p = new SignUpHost();
            p.AssignWebBrowser(_webView);
            _webView.CoreWebView2.NavigationStarting -= CoreWebView2_WithCaptcha_NavigationStarting;
            _webView.CoreWebView2.NavigationStarting += CoreWebView2_WithCaptcha_NavigationStarting;
            NavigationController.OpenNew(p);
        }

        /// <summary>
        /// The handler detaches itself, so it runs once per wake-up. The browser must leave its
        /// current panel before GridWeb.Children.Add, because a WPF element can have only one
        /// parent; adding it while still parented throws.
        /// </summary>
        private void CoreWebView2_WithCaptcha_NavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
        {
            _webView.CoreWebView2.NavigationStarting -= CoreWebView2_WithCaptcha_NavigationStarting;
            (_webView.Parent as Panel)?.Children.Remove(_webView);
            NavigationController.CloseLastOpenedWindow();
            GridWeb.Children.Add(_webView);
        }

        private void WebBrowser_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            // Reports the status code together with the current source URL for the completed
            // navigation.
            HttpHelper.checkStatusCode(e.HttpStatusCode, _webView.Source?.ToString());
        }

        /// <summary>
        /// Every navigation start cancels a pending challenge wake-up. The checks run in a fixed
        /// order: the sign-up link is cancelled and opened in the system browser; a denied Facebook
        /// login returns to the authorize URL and closes the host window; anything off the
        /// whitelist is cancelled. Whitelisted OAuth2 service pages are kept hidden.
        /// </summary>
        private void WebBrowser_NavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(e.Uri))
                return;
            Log.Debug($"Login navigating: {e.Uri}");
            _isWakingUpStillActual = false;
            Uri uri = new Uri(e.Uri);

            if(IsReadCloudSignUpUrl(uri))
            {
                e.Cancel = true;
                OpenReadyCloudSignUpPage();
                return;
            }
            if(IsFacebookAccessDenied(uri))
            {
                e.Cancel = true;
                _webView.CoreWebView2.Navigate(ReadyCloudApi.GetOAuth2AuthorizeURL());
                NavigationController.CloseLastOpenedWindow();
                return;
            }
            if(!IsInWhiteList(uri))
            {
                Log.Debug("Login navigating: Canceled.");
                e.Cancel = true;
                return;
            }
            if(IsReadyCloudServicePage(uri))
            {
                ChangeGridVisibility(Visibility.Hidden);
            }
        }

        /// <summary>
        /// Does nothing if no email field exists. After setting the value, a bubbling input event
        /// is dispatched so the page's script picks up the value before the link with those classes
        /// is clicked.
        /// </summary>
        public async Task SendMailPasswordAsync(string mail)
        {
            bool result = await _webView.CoreWebView2.ChangeAttributeValueIfExistsAsync("[name='email']", "value", mail);
            if (result == false)
                return;
            await _webView.ExecuteScriptAsync(@"document.querySelector('[name=email]').dispatchEvent(new Event('input', { 'bubbles': true }))");
            await _webView.ExecuteScriptAsync(@"document.getElementsByClassName('onboarding-link right')[0].click()");
        }

        /// <summary>
        /// Set while a button on this window drives the browser to the authorize page. While it is
        /// set, DOMContentLoaded ignores the pages on the way, until the matching completion or
        /// auth handler clears it.
        /// </summary>
        private volatile bool _isBlockedForHandling = false;

        /// <summary>
        /// Handles each loaded page through an ordered chain of checks, where the first matching
        /// case usually returns. The chain covers the dashboard or company redirect, payments,
        /// error alerts, the consent page, the token page, and then the login form. Pages that fall
        /// through are shown or hidden and cleaned up.
        /// </summary>
        private async void WebBrowserCore_DOMContentLoaded(object sender, CoreWebView2DOMContentLoadedEventArgs e)
        {
            if (!(sender is CoreWebView2))
            {
                return;
            }
            if (_isBlockedForHandling == true)
            {
                return;
            }
            var webView = (CoreWebView2)sender;
            var uri = _webView.Source;
            var url = uri.ToString();

            Log.Debug($"Login DOM content loaded for : {url}");
            // Turns off body scrolling in every loaded page to fit the fixed window.
            await webView.ExecuteScriptAsync(@"document.body.style.overflow = 'hidden'");
            // These pages mean an existing web session bypassed the token exchange, so the browser
            // is sent back to the authorize URL to obtain a token.
            if (uri.LocalPath.StartsWith("/dashboard/") || uri.LocalPath.StartsWith("/accounts/active-company/select/"))
            {
                webView.Navigate(ReadyCloudApi.GetOAuth2AuthorizeURL());
                IsEnabled = true;
                loadingIndicator.IsActive = false;
                return;
            }
            if (uri.LocalPath.StartsWith("/payments/"))
            {   
                // The page's alert text is cut to its first sentence, falling back to a fixed
                // message when none is found. Cookie removal and closing the last host window are
                // scheduled 2 seconds later. "Activate" opens the payments page in the system
                // browser.
                string message = await RetrieveTrialPeriodIsOverMessage(webView) ?? "Payment required.";
                new SimpleScheduler().ScheduleAction(RemoveCookiesAndClose, milliseconds: 2000);
                IsEnabled = true;
                loadingIndicator.IsActive = false;
                var result = new ConfirmationDialog(
                    "Keep enjoying all the benefits of ReadyShipper X by activating your subscription today.",
                    message,
                    null,
                    "Activate",
                    "Cancel")
                {
                    Owner = this
                }.ShowDialog();
                if (result != true)
                {
                    return;
                }
                Process.Start(Env.ReadyCloudBaseUrl+ "/payments/");
            }
            // Any element carrying both alert classes counts. Cookies are cleared and the last
            // opened window is closed after 2 seconds, with the form re-enabled.
            if (await IsEmailInUseAsync(webView))
            {
                new SimpleScheduler().ScheduleAction(RemoveCookiesAndClose, milliseconds: 2000);
                IsEnabled = true;
                loadingIndicator.IsActive = false;
                return;
            }

            // On the consent page the allow button is clicked by id; the page that follows is
            // handled by the next DOMContentLoaded.
            string allowAccessButtonId = await webView.RetrieveAllowAccessButtonId();
            if (!string.IsNullOrWhiteSpace(allowAccessButtonId))
            {
                await webView.RaiseClickEventForAsync(allowAccessButtonId);
                return;
            }
            // Token page: the user and token are taken from the URL fragment and the login is
            // finished.
            if (IsAccessTokenValuePage(uri, out string user, out string accessToken))
            {
                ApplyAccessTokenAndGoNext(user, accessToken);
                IsEnabled = true;
                loadingIndicator.IsActive = false;
                ChangeGridVisibility(Visibility.Hidden);
                return;
            }
            else if (url.StartsWith(ReadyCloudApi.GetLoginURL()))
            {
                // Some loads of the login URL lack the form. In that case nothing further is done
                // for that load.
                bool usernameExists = await webView.CheckIfControlExistsBySelector("[name='username']");
                bool passwordExists = await webView.CheckIfControlExistsBySelector("[name='password']");
                if (usernameExists == false && passwordExists == false)
                {
                    return;
                }
                // Web page contains authentication form
                string readyCloudError = await RetrieveAuthorizationErrorMessage(webView);
                IsEnabled = true;
                loadingIndicator.IsActive = false;
                // The error label is shown only when the native boxes hold input, so Google or
                // Facebook attempts with empty boxes show no message.
                if (string.IsNullOrWhiteSpace(_readyCloudIdTextbox.Text) == false ||
                    string.IsNullOrWhiteSpace(_passwordTextbox.Password) == false)
                {
                    if (!string.IsNullOrWhiteSpace(readyCloudError))
                    {
                        Log.Debug($"Login. Auth error message : {readyCloudError}");
                        TbInvalidCredentials.Visibility = Visibility.Visible;
                    }
                }
            }

            // Third-party pages, such as the Google or Facebook login pages, are made visible in
            // the grid.
            if (!IsReadyCloudServicePage(uri) && !url.StartsWith(ReadyCloudApi.GetLoginURL()))
            {
                ChangeGridVisibility(Visibility.Visible);
            }

            // Outside dev mode the step above makes every non-service, non-login page visible. A
            // hidden grid here therefore points to an OAuth2 service page that no branch consumed,
            // and it is restarted from the authorize URL. Any other page throws.
            if (GridWeb.Visibility == Visibility.Hidden &&
                !url.StartsWith(ReadyCloudApi.GetLoginURL()))
            {
                if (!IsReadyCloudServicePage(uri))
                {
                    throw new RuntimeException($"Unknown page: {url}");
                }
                Log.Debug($"Login. Unhandled service page : {url}");
                webView.Navigate(ReadyCloudApi.GetOAuth2AuthorizeURL());
                NavigationController.CloseLastOpenedWindow();
                IsEnabled = true;
                loadingIndicator.IsActive = false;
                return;
            }

            // Each clean-up checks the host itself, so all three can be awaited in sequence.
            await CleanUpReadyCloudLoginPageAsync(webView);
            await CleanUpGoogleAccountsPageAsync(webView);
            await CleanUpFacebookPageAsync(webView);
        }

        private void RemoveCookiesAndClose()
        {
            RemoveCookies();
            NavigationController.CloseLastOpenedWindow();
        }

        public void RemoveCookies()
        {
            // Null-conditional because this can be called before the core exists.
            _webView.CoreWebView2?.CookieManager.DeleteAllCookies();
        }

        private bool IsInWhiteList(Uri uri)
        {
            // Example: accounts.google.com/signin matches a null entry and is allowed. On the
            // endpoint host, "/accounts/profile/" is not in the set and is refused. A host
            // matching no key always yields false.
            return _whiteList
                .Where(kvp => kvp.Key.Equals(uri.Host) || IsCountryVariantOf(uri.Host, kvp.Key))
                .Any(kvp => kvp.Value == null || kvp.Value.Any(p => p == uri.LocalPath));
        }

        private static bool IsCountryVariantOf(string host, string baseHost)
        {
            var prefix = $"{baseHost}.";
            if (!host.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                return false;
            var suffix = host.Substring(prefix.Length);
            return suffix.Length > 0 && suffix.IndexOf('.') < 0;
        }

        /// <summary>
        /// Only paths under the OAuth2 API on the endpoint host count.
        /// </summary>
        private static bool IsReadyCloudServicePage(Uri uri)
        {
            return uri.Host == ReadyCloudApi.GetEndPointHost()
                && uri.LocalPath.StartsWith(@"/api/v1/oauth2/");
        }

        private static bool IsAccessTokenValuePage(Uri uri, out string user, out string accessToken)
        {
            // Uri.Fragment keeps its leading '#', so the first parsed key includes it. For
            // example, "#access_token=abc&token_type=bearer&user=u" yields the keys
            // "#access_token", "token_type" and "user". The out values are set even when the
            // method returns false.
            var @params = HttpUtility.ParseQueryString(uri.Fragment);
            user = @params["user"];
            accessToken = @params["#access_token"];

            return uri.LocalPath == @"/api/v1/oauth2/auth_code"
                && @params.AllKeys.Contains("#access_token")
                && @params.AllKeys.Contains("user")
                && @params["token_type"] == "bearer";
        }

        private static async Task<bool> IsEmailInUseAsync(CoreWebView2 core)
        {
            // True for any element with both alert classes, whatever its text.
            return await core.CheckIfControlExistsBySelector($@".alert.alert-danger");
        }

        private static async Task<string> RetrieveTrialPeriodIsOverMessage(CoreWebView2 core)
        {
            string message = await core.RetrieveControlContentBySelector($@"[ng-controller=PaymentPlanCtrl] .alert.alert-danger");
            // Example: "A. B." trimmed and split on '.' gives "A". A null lookup result stays
            // null.
            return message?.Trim().Split('.').FirstOrDefault();
        }

        private static async Task<string> RetrieveAuthorizationErrorMessage(CoreWebView2 core)
        {
            return await core.RetrieveControlContentBySelector($@"div.form_errors");
        }

        private static async Task CleanUpReadyCloudLoginPageAsync(CoreWebView2 core)
        {
            // The comparison with true also covers a null Source.
            if (core.Source?.StartsWith(ReadyCloudApi.GetLoginURL()) != true)
            {
                return;
            }
            await core.ChangeAttributeValueIfExistsAsync(@"[ng-controller='SignInBaseCtrl']", @"min-width", "300px");
        }

        private static async Task CleanUpGoogleAccountsPageAsync(CoreWebView2 core)
        {
            // Removes the elements matched by these selectors so they cannot be used inside the
            // login window.
            if (new Uri(core.Source).Host != GOOGLE_ACCOUNTS_HOST)
            {
                return;
            }
            await core.ExecuteScriptAsync("javascript:void(document.querySelector('button[jsname=Cuz2Ue]').remove());");
            await core.ExecuteScriptAsync("javascript:void(document.querySelector('[jsname=YU8Bzc] button[jsname=LgbsSe]').remove());");
        }

        private static async Task CleanUpFacebookPageAsync(CoreWebView2 core)
        {
            // Removes the elements with these ids from the page.
            if (new Uri(core.Source).Host != FACEBOOK_HOST)
            {
                return;
            }
            await core.ExecuteScriptAsync("javascript:void(document.querySelector('#pagelet_bluebar').remove());");
            await core.ExecuteScriptAsync("javascript:void(document.querySelector('#pageFooter').remove());");
            await core.ExecuteScriptAsync("javascript:void(document.querySelector('#reg-link').remove());");
            await core.ExecuteScriptAsync("javascript:void(document.querySelector('#login_link').remove());");
        }

        private static bool IsFacebookAccessDenied(Uri uri)
        {
            if (uri.Host != ReadyCloudApi.GetEndPointHost())
            {
                return false;
            }
            // A denial returns to the endpoint host's Facebook completion path with
            // error=access_denied and error_reason=user_denied in the query; all three must match.
            var @params = HttpUtility.ParseQueryString(uri.Query);
            return uri.LocalPath == @"/complete/facebook/"
                && "access_denied" == @params["error"]
                && "user_denied" == @params["error_reason"];
        }

        private static bool IsReadCloudSignUpUrl(Uri uri)
        {
            // The sign-up link is /accounts/embed with signup=1 in the query string.
            return uri.Host == ReadyCloudApi.GetEndPointHost()
                && uri.LocalPath == @"/accounts/embed"
                && "1" == HttpUtility.ParseQueryString(uri.Query)["signup"];
        }

        private static void OpenReadyCloudSignUpPage()
        {
            try
            {
                // Opens the URL with the shell, so it appears in the default browser, not in the
                // embedded one.
                Process.Start(ReadyCloudApi.GetSignUpURL());
            }
            catch(Win32Exception ex)
            {
                // A shell failure, such as no handler for the URL, is reported rather than thrown.
                UIDiagnostic.Error(ex, "Unable to open Create ReadyCloud ID page");
            }
        }

        /// <summary>
        /// With either box empty, both boxes are marked and the login stops. Otherwise the window
        /// is disabled, cookies are cleared so the login form appears instead of an existing
        /// session, and DOM handling is blocked. A one-shot completion handler then fills the form
        /// once the authorize URL has redirected to the login page.
        /// </summary>
        public void Authenticate()
        {
            try
            {
                if(string.IsNullOrWhiteSpace(_readyCloudIdTextbox.Text) ||
                    string.IsNullOrWhiteSpace(_passwordTextbox.Password))
                {
                    _readyCloudIdTextbox.IsValidBox = false;
                    // Called directly to refresh the password style and the error label without a
                    // real change event.
                    _passwordTextbox_OnPasswordChanged(null, new RoutedEventArgs());
                    ResolveInvalidPopup();
                    loadingIndicator.IsActive = false;
                    return;
                }

                IsEnabled = false;
                loadingIndicator.IsActive = true;
                RemoveCookies();
                _isBlockedForHandling = true;
                var url = ReadyCloudApi.GetOAuth2AuthorizeURL();
                _webView.NavigationCompleted -= OnlyForLoginDocumentCompleted;
                _webView.NavigationCompleted += OnlyForLoginDocumentCompleted;
                _webView.CoreWebView2.Navigate(url);
            }
            catch(Exception ex)
            {
                UIDiagnostic.Error(ex);
            }
        }

        private async void OnlyForLoginDocumentCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            // Ignores completions until the browser reaches the login page.
            var url = _webView.Source;
            if (url == null || !url.AbsoluteUri.Contains("/accounts/login/"))
            {
                return;
            }
            Log.Debug($"Login OFL doc. completed for : {url}");
            try
            {
                // Detached first so later completions do not refill the form.
                _webView.NavigationCompleted -= OnlyForLoginDocumentCompleted;
                bool nameChanged = await _webView.CoreWebView2.ChangeAttributeValueIfExistsAsync(@"[name='username']", @"value", _readyCloudIdTextbox.Text);
                if (nameChanged == false)
                {
                    Log.Debug($"Name Field Was Not Found On Login Page");
                    // Unblocking on failure lets DOMContentLoaded resume handling the page as it
                    // is.
                    _isBlockedForHandling = false;
                    IsEnabled = true;
                    loadingIndicator.IsActive = false;
                    return;
                }
                bool passwordChanged = await _webView.CoreWebView2.ChangeAttributeValueIfExistsAsync(@"[name='password']", @"value", _passwordTextbox.Password);
                if (passwordChanged == false)
                {
                    Log.Debug($"Password Field Was Not Found On Login Page");
                    _isBlockedForHandling = false;
                    IsEnabled = true;
                    loadingIndicator.IsActive = false;
                    return;
                }
                // Unblocked before submitting so the page that follows the sign-in click is
                // processed by DOMContentLoaded. The input events let the page's script register
                // the values set by attribute.
                _isBlockedForHandling = false; 
                await _webView.ExecuteScriptAsync(@"javascript:void(document.querySelector('[name=username]').dispatchEvent(new Event('input', { 'bubbles': true })))");
                await _webView.ExecuteScriptAsync(@"javascript:void(document.querySelector('[name=password]').dispatchEvent(new Event('input', { 'bubbles': true })))");
                await _webView.ExecuteScriptAsync(@"javascript:void(document.getElementById( 'signin-btn' ).click() )");
                _readyCloudIdTextbox.IsValidBox = true;
            }
            catch(Exception ex)
            {
                UIDiagnostic.Error(ex);
            }
        }

        private void _passwordTextbox_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.Key == Key.Return)
            {
                Authenticate();
            }
        }

        private void _readyCloudIdTextbox_OnKeyDown(object sender, KeyEventArgs e)
        {
            if(e.Key == Key.Return)
            {
                Authenticate();
            }
        }

        private void UIElement_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Preview mouse down starts the login before any ordinary click handling.
            Log.Info("Sign In button clicked");
            Authenticate();
        }

        private void _passwordTextbox_OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            ResolveInvalidPassword();
            HideInvalidPopupOnTextChanged();
        }

        private void _readyCloudIdTextbox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            ResolveInvalidReadyCloud();
            HideInvalidPopupOnTextChanged();
        }

        private void ResolveInvalidPassword()
        {
            if(string.IsNullOrWhiteSpace(_passwordTextbox.Password))
            {
                // An empty password switches to the invalid style and sets Tag to "X"; any other
                // value restores the normal style and clears Tag.
                _passwordTextbox.Style = (Style)Application.Current.FindResource("PasswordBox.Large.Invalid.Style");
                _passwordTextbox.Tag = "X";
            }
            else
            {
                _passwordTextbox.Style = (Style)Application.Current.FindResource("PasswordBox.Large.Style");
                _passwordTextbox.Tag = null;
            }
        }

        private void ResolveInvalidReadyCloud()
        {
            // The ID box counts as valid whenever it holds non-whitespace text.
            _readyCloudIdTextbox.IsValidBox = !string.IsNullOrWhiteSpace(_readyCloudIdTextbox.Text);
        }

        private void ResolveInvalidPopup()
        {
            ResolveInvalidReadyCloud();
            ResolveInvalidPassword();
        }

        private void HideInvalidPopupOnTextChanged()
        {
            // The error label hides as soon as either box has content.
            if(!string.IsNullOrWhiteSpace(_readyCloudIdTextbox.Text)
               || !string.IsNullOrWhiteSpace(_passwordTextbox.Password))
            {
                TbInvalidCredentials.Visibility = Visibility.Hidden;
            }
        }

        private void ForgotPassword_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The reset page is whitelisted, so this navigation passes NavigationStarting.
            _webView.CoreWebView2.Navigate(Env.ReadyCloudBaseUrl+"/accounts/login/reset-password/");
            NavigationController.NavigateTo(new ForgotWindow());
        }

        private void DoFacebookAuth()
        {
            // Unblocks DOM handling and attaches a one-shot DOMContentLoaded handler, so the page
            // loaded after the click moves the browser into a host window. The click targets the
            // first element with class 'facebook' on the login page.
            _isBlockedForHandling = false;
            _webView.NavigationCompleted -= OnlyForFacebookCompleted;
            _webView.CoreWebView2.DOMContentLoaded -= _browser_InternalDOMContentLoaded;
            _webView.CoreWebView2.DOMContentLoaded += _browser_InternalDOMContentLoaded;
            Log.Info("Google button clicking ...");
            _webView.CoreWebView2.ExecuteScriptAsync(@"javascript:void(document.getElementsByClassName('facebook')[0].click() )");
        }

        private void OnlyForFacebookCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            // Acts only once the browser has reached the login page.
            if (_webView.Source == null)
                return;
            if (!_webView.Source.AbsoluteUri.Contains("/accounts/login/"))
                return;
            DoFacebookAuth();
        }

        private void FacebookButton_OnClick(object sender, RoutedEventArgs e)
        {
            // The window stays disabled while the flow runs. If the browser is already on the
            // login page, or has no source, it clicks at once; otherwise it blocks DOM handling,
            // waits for the login page and then clicks.
            IsEnabled = false;
            loadingIndicator.IsActive = true;
            NavigationController.HardCloseOpenedWindows();
            if(_webView.Source == null ||
                _webView.Source.AbsoluteUri.Contains("/accounts/login/"))
            {
                DoFacebookAuth();
                return;
            }
            var auth = ReadyCloudApi.GetOAuth2AuthorizeURL();
            _isBlockedForHandling = true;
            _webView.NavigationCompleted -= OnlyForFacebookCompleted;
            _webView.NavigationCompleted += OnlyForFacebookCompleted;
            _webView.CoreWebView2.Navigate(auth);
        }

        private void DoGoogleAuth()
        {
            // Same flow as DoFacebookAuth, clicking the first element with class 'gplus'.
            _isBlockedForHandling = false;
            _webView.NavigationCompleted -= OnlyForGoogleCompleted;
            _webView.CoreWebView2.DOMContentLoaded -= _browser_InternalDOMContentLoaded;
            _webView.CoreWebView2.DOMContentLoaded += _browser_InternalDOMContentLoaded;
            Log.Info("Google button clicking ...");
            _webView.CoreWebView2.ExecuteScriptAsync(@"javascript:void(document.getElementsByClassName('gplus')[0].click() )");
        }

        private void GoogleButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Mirrors FacebookButton_OnClick, using the Google completion handler.
            IsEnabled = false;
            loadingIndicator.IsActive = true;
            NavigationController.HardCloseOpenedWindows();
            if(_webView.Source == null ||
                _webView.Source.AbsoluteUri.Contains("/accounts/login/"))
            {
                DoGoogleAuth();
                return;
            }
            var auth = ReadyCloudApi.GetOAuth2AuthorizeURL();
            _isBlockedForHandling = true;
            _webView.NavigationCompleted -= OnlyForGoogleCompleted;
            _webView.NavigationCompleted += OnlyForGoogleCompleted;
            _webView.CoreWebView2.Navigate(auth);
        }

        private void OnlyForGoogleCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            if (_webView.Source == null)
                return;
            if (!_webView.Source.AbsoluteUri.Contains("/accounts/login/"))
                return;
            // Detached before clicking so the next login page load does not click again.
            _webView.NavigationCompleted -= OnlyForGoogleCompleted;
            DoGoogleAuth();
        }

        private void _browser_InternalDOMContentLoaded(object sender, CoreWebView2DOMContentLoadedEventArgs e)
        {
            // One-shot. The browser leaves its panel before a host takes it, since it can have
            // only one parent. The host is picked by URL substring, checking Facebook first: a URL
            // on accounts.google.com contains "google" and gets a GoogleHost. Any other page gets
            // a SignUpHost.
            _webView.CoreWebView2.DOMContentLoaded -= _browser_InternalDOMContentLoaded;
            (_webView.Parent as Panel)?.Children.Remove(_webView);
            bool isFacebook = _webView.Source.AbsoluteUri.Contains("facebook");
            bool isGoogle = _webView.Source.AbsoluteUri.Contains("google");
            Window host;
            if (isFacebook)
            {
                host = new FacebookHost(_webView);
            }
            else if (isGoogle)
            {
                host = new GoogleHost(_webView);
            }
            else
            {
                host = new SignUpHost();
                ((SignUpHost) host).AssignWebBrowser(_webView);
            }
            NavigationController.OpenNew(host);
        }

        public void ReloadStartPage()
        {
            // Null-safe, so calling it before initialisation does nothing.
            _webView.CoreWebView2?.Navigate(ReadyCloudApi.GetOAuth2AuthorizeURL());
        }

        private void TryForFreeBlock_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Any open host windows are closed first. Any failure to start the system browser
            // becomes a warning.
            NavigationController.HardCloseOpenedWindows();
            try
            {
                Process.Start(Env.ReadyCloudBaseUrl+"/accounts/signup/");
            }
            catch(Exception)
            {
                UIDiagnostic.Warning("Could not start system browser");
            }
        }
    }
}
