/*
 * Starts the WPF desktop shipping client. OnStartup shows a splash and installs global error
 * handling. It initializes the embedded Gecko runtime from the app's Firefox folder, and then
 * Initialize sets up logging, settings, the ReadyCloud client and the Cordage providers, buffers,
 * controllers and updaters. Authenticate then checks the stored ReadyCloud credentials. On failure
 * the login view is shown; on success ShowMainWindow steps through the ship-from and
 * shipping-accounts setup windows before the main window. Static flags are shared across these
 * calls, so each setup window appears at most once per run. Fatal setup errors go through
 * ErrorTracking, which reports them and ends the process.
 */
using ReadyShipper.Cordage;
using ReadyShipper.Cordage.Settings;
using ReadyShipper.Utils.Python;
using System;
using System.Reflection;
using System.Windows;
using Gecko;
using com.nortetor.cordage.readycloud;
using ReadyShipper.Cordage.Http;
using ReadyShipper.Windows.Main;
using ReadyShipper.Controllers;
using com.nortetor.cordage.plugins.automation;
using com.nortetor.cordage.plugins.scripting.recipes;
using com.nortetor.cordage.util;
using com.nortetor.cordage.util.dbtypes;
using com.nortetor.cordage.@base;
using ReadyShipper.Utils;
using ReadyShipper.Properties;
using com.nortetor.cordage.logging;
using com.nortetor.cordage.config;
using ReadyShipper.ReadyCloud;
using com.nortetor.cordage.plugins;
using java.nio.file;
using ReadyShipper.Diagnostic.ErrorHandling;
using ReadyShipper.Resources;
using com.nortetor.cordage.data;
using ReadyShipper.Utils.Event;
using System.Threading.Tasks;
using ReadyShipper.App.Version;
using ReadyShipper.Model.Buffers;
using ReadyShipper.Windows.LoadingStatus;
using ReadyShipper.ReadyCloud.Packagings;
using ReadyShipper.Model.Packagings;
using System.IO;
using java.lang;
using ReadyShipper.Model;
using System.Linq;
using System.Windows.Threading;
using com.nortetor.cordage.core.@event;
using ReadyShipper.Windows.LoginWindow;
using ReadyShipper.Windows;
using com.nortetor.cordage.shipping;

namespace ReadyShipper.App
{
    public partial class ReadyShipperApplication : Application
    {
        public static readonly CoreShipService CoreShipService = new CoreShipService();
        public const bool IsDebug = false;
        /// <summary>
        /// Set by LoadPreferences from the READYCLOUD_TEST_MODE preference.
        /// </summary>
        public static bool IsStageMode { get; internal set; }
        public static string CurrentVersionString
        {
            get
            {
                return VersionService.GetCurrentVersionString();
            }
        }

        /// <summary>
        /// Becomes true only at the end of Initialize, after every step has returned. Recipe
        /// loading may still be running on its background task at that point.
        /// </summary>
        public static bool _appInitializationIsOk = false;
        /// <summary>
        /// This flag and the next make repeated ShowMainWindow calls fall through to the next stage
        /// instead of reopening the same setup window.
        /// </summary>
        public static bool _shownShipFromDialog = false;
        public static bool _shownAccountsDialog = false;

        /// <summary>
        /// Returns false without a network call when the stored user id or token is empty.
        /// Otherwise it loads the organizations for the token and picks the one whose Id equals the
        /// stored company id. A null list or no match gives false. On success the user, token and
        /// wrapped organization are stored in the current session.
        /// </summary>
        public virtual bool Authenticate()
        {
            if (string.IsNullOrEmpty(NativeSettings.Instance.ReadyCloudUserId) ||
                string.IsNullOrEmpty(NativeSettings.Instance.ReadyCloudToken))
            {
                return false;
            }

            var organizations = ReadyCloudApi.AuthenticateAndLoadAllOrganizations(NativeSettings.Instance.ReadyCloudToken);
            var org = organizations?.FirstOrDefault(p => p.Id == NativeSettings.Instance.ReadyCloudCompanyId);

            if (org == null)
                return false;

            Session.CurrentSession.Set(NativeSettings.Instance.ReadyCloudUserId,
                NativeSettings.Instance.ReadyCloudToken,
                org.WrappedValue);

            return true;
        }

        public static string CurrentLegalCopyright
        {
            get
            {
                var location = Assembly.GetEntryAssembly()?.Location;
                if (string.IsNullOrEmpty(location)) return null;
                return System.Diagnostics.FileVersionInfo.GetVersionInfo(location).LegalCopyright;
            }
        }

        /// <summary>
        /// Callers use null-conditional calls, so an override may return null to skip the splash.
        /// </summary>
        public virtual SplashScreen SplashScreen => SplashScreenService.StartUpLogo;

        /// <summary>
        /// Set by the Exit handler. It decides whether unhandled UI exceptions still ask the user
        /// for feedback.
        /// </summary>
        public static bool IsAppClosing { get; private set; } = false;

        public ReadyShipperApplication()
        {
            DispatcherUnhandledException += ReadyShipperApplication_DispatcherUnhandledException;

            Exit += (s, e) =>
            {
                IsAppClosing = true;
            };
        }

        private void ReadyShipperApplication_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            // Marking the exception handled stops the dispatcher from rethrowing it. During
            // shutdown the feedback prompt is skipped and only the capture-and-exit path runs.
            e.Handled = true;

            if (!IsAppClosing)
            {
                ErrorTracking.CaptureFatalExceptionWithUserFeedbackAndExit(e.Exception);
            }
            else
            {
                ErrorTracking.CaptureFatalExceptionAndExit(e.Exception);
            }
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            try
            {
                // The splash is shown first so it stays visible while the rest of startup runs.
                // Any exception in this sequence is reported as an initialization error and ends
                // the app.
                SplashScreen?.Show(false, true);

                SetupGlobalErrorHandler();

                BindingTraceListener.SetupTrace();

                Xpcom.Initialize(Env.GetAppSubDirectory("Firefox"));

                base.OnStartup(e);

                HandleOnStartup();
            }
            catch (System.Exception exception)
            {
                ErrorTracking.CaptureFatalExceptionWithUserFeedbackAndExit(exception, "Initialization error.");
            }
        }

        /// <summary>
        /// A failed migration is only logged, and startup continues. Initialize runs this before
        /// LoadPreferences reads the settings file.
        /// </summary>
        protected void RunSettingsMigrations()
        {
            try
            {
                var updater = new com.nortetor.cordage.updater.CordageUpdater();
                updater.performInternalUpdates();
            }
            catch (System.Exception e)
            {
                e.Log("Failed to perform internal updates.");
            }
        }

        internal void HandleOnStartup()
        {
            Initialize();

            // A zero fade closes the splash at once, before the login or setup window appears.
            SplashScreen?.Close(TimeSpan.FromMilliseconds(0));

            if (!Authenticate())
            {
                ShowLoginWindow();
            }
            else
            {
                ShowMainWindow();
            }
        }

        public virtual void ShowMainWindow()
        {
            ShowMainWindow(null);
        }

        /// <summary>
        /// Runs in three stages. The first is the ship-from window, if no ship-from address is set.
        /// The second is the accounts window, if ShouldShowAccountsDialog allows it. Last comes the
        /// main window. Each setup window receives this application object. In every stage the
        /// previous window is closed only after the next one is created. A QuoteWindow stays on
        /// screen while MainWindow is reset, initialized and started, and is closed just before
        /// MainWindow is shown.
        /// </summary>
        public virtual void ShowMainWindow(Window previousWindow)
        {
            if (!PreferencesProvider.getPreferences().isShipFromAddressSet() && !_shownShipFromDialog)
            {
                _shownShipFromDialog = true;
                var shipFromWindow = new ShipFromWindow(this);

                closeWindow(previousWindow);

                shipFromWindow.Show();
                shipFromWindow.Activate();
                return;
            }

            if (ShouldShowAccountsDialog() && !_shownAccountsDialog)
            {
                _shownAccountsDialog = true;
                var shippingAccountsWindow = new ShippingAccountsWindow(this);

                closeWindow(previousWindow);

                shippingAccountsWindow.Show();
                shippingAccountsWindow.Activate();
                return;
            }

            var quoteWindow = new QuoteWindow();
            closeWindow(previousWindow);

            quoteWindow.Show();

            ReadyShipper.Windows.Main.MainWindow.Instance.Reset();
            ReadyShipper.Windows.Main.MainWindow.Instance.Init();
            ReadyShipper.Windows.Main.MainWindow.Instance.AddInitialLogs();
            ReadyShipper.Windows.Main.MainWindow.Instance.StartBackgroundProcesses();

            quoteWindow.Dispatcher.Invoke(() => quoteWindow.Close());
            ReadyShipper.Windows.Main.MainWindow.Instance.Dispatcher.Invoke(() => ReadyShipper.Windows.Main.MainWindow.Instance.Show());
        }

        private void closeWindow(Window window)
        {
            // A null window is ignored. The close goes through the window's own dispatcher.
            window?.Dispatcher.Invoke(() => window?.Close());
        }

        private static bool ShouldShowAccountsDialog()
        {
            // The stored preference value is turned into a string and parsed by DBBoolean.
            var accountsPageSkipped = DBBoolean.of(PreferencesProvider.getPreferences().getValue(RegistryKey.ACCOUNTS_PAGE_SKIPPED)?.ToString()).booleanValue();
            // The dialog is wanted only when there are no shipping accounts and the page was not
            // skipped. For example, 0 accounts with skipped false gives true, and 2 accounts gives
            // false.
            return CordageShippingModules.GetShippingAccounts().Count == 0 && !accountsPageSkipped;
        }

        internal void SetupGlobalErrorHandler()
        {
            GlobalErrorHandler.SetupGlobalExceptionHandlers();
            GlobalErrorHandler.DisableErrorDialog();
        }

        /// <summary>
        /// Log.Init comes first so every later step can write log lines. LoadPreferences registers
        /// the preferences and sets the ReadyCloud test mode and endpoint before the printing,
        /// buffer, controller, automation and updater steps run. Buffer and controller providers
        /// are set before InitUpdaters attaches the update handlers.
        /// </summary>
        internal virtual void Initialize()
        {
            Log.Init();
            Log.Info(new string('*', 80));
            Log.Info($"ReadyShipper {CurrentVersionString} started.");

            RunSettingsMigrations();

            InitCordageLogs();

            Settings.Default.Validate();

            PaymentRequiredErrorEvent.register(new PaymentRequiredListener());

            SetupCordageSettings();

            HttpClientAdapter.Install();

            LoadPreferences();

            InitPrintingTemplates();

            InitBufferProviders();

            InitControllerProviders();

            InitAutomationManagers();

            InitLoadingStatusWindow();

            InitUpdaters();

            ItemDataListProvider.getInstance().setItemDataList(
                new com.nortetor.cordage.readycloud.ProductDataList());
            StartAutomationRecipesLoading();

            _appInitializationIsOk = true;
        }

        /// <summary>
        /// Both updaters start before the buffers' UpdateRequested handlers are attached. Each
        /// handler forwards only items whose Cordage object reports itself dirty. A missing Cordage
        /// object counts as not dirty through the `?? false`.
        /// </summary>
        private static void InitUpdaters()
        {
            OrderUpdater.Instance.Start();
            PackagingUpdater.Instance.Start();

            OrderBuffer.Instance.UpdateRequested += (order) =>
            {
                if (order.CordageOrder?.isOrderDirty() ?? false)
                {
                    OrderUpdater.Instance.Update(order);
                }
            };
            PackagingBuffer.Instance.UpdateRequested += (packaging) =>
            {
                if (packaging.CordagePackaging?.isDirty() ?? false)
                {
                    PackagingUpdater.Instance.Update(packaging);
                }
            };
        }

        private void InitLoadingStatusWindow()
        {
            // BeginInvoke queues the window to show later on the dispatcher, so Initialize goes on
            // without waiting for it.
            Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
            {
                LoadingStatusWindow.Instance.ShowTransparentOnInitialize();
            }));
        }

        public virtual void ShowLoginWindow()
        {
            NavigationController.Initialize(new LoginView(this));
        }

        /// <summary>
        /// Passes the wrapped Cordage buffers to the shared provider, so the Cordage library works
        /// on the same order, product and packaging buffers as the app.
        /// </summary>
        private void InitBufferProviders()
        {
            BuffersProvider.getInstance().setOrderBuffer(OrderBuffer.Instance.CordageBuffer);
            BuffersProvider.getInstance().setProductBuffer(ProductBuffer.Instance.CordageBuffer);
            BuffersProvider.getInstance().setPackagingBuffer(PackagingBuffer.Instance.CordageBuffer);
        }

        /// <summary>
        /// Also registers the Windows ODBC source factory with the Cordage ODBC provider.
        /// </summary>
        internal static void InitControllerProviders()
        {
            ReadyCloudControllersProvider.getInstance().setOrderController(OrderController.Instance.CordageClient);
            ReadyCloudControllersProvider.getInstance().setPackagingController(PackagingController.Instance.CordageClient);
            com.nortetor.cordage.odbc.OdbcSourceFactoryProvider.getInstance().setFactory(new Odbc.WinOdbcSourceFactory());
        }

        private void InitAutomationManagers()
        {
            // Saved rules are loaded first. The built-in rules are then added where needed.
            AutomationRuleManager.getInstance().loadRules();
            AutomationBuiltInRulesBuilder.addRulesToManagerIfNeeded();

            // The IronPython service is registered only when the recipes menu setting is on.
            if (Settings7.IsAutomationRecipesMenuEnabled)
            {
                PythonServiceProvider.getInstance().setService(new IronPythonService());
            }
        }

        private void StartAutomationRecipesLoading()
        {
            // Recipes load on a background task. Exceptions are logged there and never reach
            // startup.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    AutomationRecipeManager.getInstance().loadRecipes();
                }
                catch (System.Exception exception)
                {
                    exception.Log();
                }
            });
        }

        private void App_OnExit(object sender, ExitEventArgs e)
        {
            Log.Info("Application exit with code {0}", e.ApplicationExitCode);

            // Controllers, settings, preferences and the main window are saved or disposed only on
            // a clean exit with code 0. The temporary folder is deleted for every exit code, and
            // any failure during deletion is ignored.
            if (e.ApplicationExitCode == 0)
            {
                ProductController.Instance.OnExit();

                Settings.Default.Save();
                PreferencesProvider.getPreferences().save();
                ReadyShipper.Windows.Main.MainWindow.Instance.Dispose();
            }
            try
            {
                var temporalDirectory = Env.TemporalDirectory;
                if (Directory.Exists(temporalDirectory))
                {
                    Directory.Delete(temporalDirectory, true);
                }
            }
            catch { }

            // Ends the process with the same exit code.
            System.Environment.Exit(e.ApplicationExitCode);
        }

        private void InitCordageLogs()
        {
            try
            {
                Log.Info("Initializing Cordage logs...");
                // Configures Cordage logging from its properties file and the logs folder. Any
                // failure is fatal.
                RSLogger.initLogging(Paths.get(Env.CordageLogPropertiesPath), Env.LogsDirectory);
                Log.Info("Cordage logs initialized");
            }
            catch (System.Exception exception)
            {
                ErrorTracking.CaptureFatalExceptionWithUserFeedbackAndExit(exception, "Unable to initialize Cordage logs.");
            }
        }

        private void LoadPreferences()
        {
            var path = Env.GetSettings7Path();

            try
            {
                var settings = new com.nortetor.cordage.config.Preferences(new com.nortetor.cordage.config.FileSettings(path));

                // The preferences are registered with the provider before anything reads them
                // through PreferencesProvider.getPreferences().
                PreferencesProvider.getInstance().setPreferences(settings);

                Settings7.Instance.SetFileName(path);

                settings.setAutoSave(true);

                IsStageMode = PreferencesProvider.getPreferences().getBool(RegistryKey.READYCLOUD_TEST_MODE);

                ReadyCloudApiClient.setTestMode(IsStageMode);
                ReadyCloudApiClient.setExperimentalMode(PreferencesProvider.getPreferences().getBool(RegistryKey.READYCLOUD_EXPERIMENTAL_MODE));

                if (IsStageMode)
                {
                    var schema = PreferencesProvider.getPreferences().getString(RegistryKey.READYCLOUD_TEST_ENDPOINT_SCHEMA);
                    var host = PreferencesProvider.getPreferences().getString(RegistryKey.READYCLOUD_TEST_ENDPOINT_HOST);
                    java.lang.Integer port = null;

                    // The port is optional. "8443" becomes a Java Integer 8443, while an empty or
                    // non-numeric value leaves it null.
                    if (int.TryParse(PreferencesProvider.getPreferences().getString(RegistryKey.READYCLOUD_TEST_ENDPOINT_PORT), out var portAsInt))
                    {
                        port = portAsInt.ToJavaInteger();
                    }

                    // A custom endpoint is set only when both the schema and the host are
                    // non-blank. Otherwise the client keeps its default endpoint.
                    if (!string.IsNullOrWhiteSpace(schema) && !string.IsNullOrWhiteSpace(host))
                    {
                        ReadyCloudApiClient.setEndPoint(schema, host, port);
                    }
                }

                Log.Info("Preferences successfully loaded.");
            }
            catch (System.Exception exception)
            {
                // The settings file is captured for error reporting before the fatal exit.
                ErrorTracking.CaptureFile(path);
                ErrorTracking.CaptureFatalExceptionWithUserFeedbackAndExit(exception, "Unable to load settings.");
            }
        }

        public static void InitPrintingTemplates()
        {
            try
            {
                Log.Info("Initializing Shipping Modules");

                // Points the Cordage application at the app's form_templates folder for custom
                // forms. Any failure is fatal.
                ApplicationProvider.getInstance().getApplication().setCustomFormsFolder(Env.GetAppSubDirectory("form_templates"));
            }
            catch (System.Exception exception)
            {
                ErrorTracking.CaptureFatalExceptionWithUserFeedbackAndExit(exception, "Unable initialize shipping modules.");
            }
        }

        private void SetupCordageSettings()
        {
            ApplicationProvider.getInstance().getApplication().setPath(Env.AppDirectory);

            ApplicationProvider.getInstance().getApplication().setUserDataFolderPath(Env.ReadyShipperDataDirectory);

            // The ship agent reads "ReadyShipper " followed by the current version string.
            ApplicationProvider.getInstance().getApplication().setShipAgent(GetShipAgent());
            ReadyCloudApiClient.setExportLabels(true);
            CopyrightTextProvider.setCopyrightText(CurrentLegalCopyright);

            // A failed scale warm-up is only logged, and startup continues.
            try
            {
                ScaleDumpUtil.WarmUp();
            }
            catch (System.Exception e)
            {
                e.Log();
            }
        }

        private string GetShipAgent()
        {
            return $"ReadyShipper {CurrentVersionString}";
        }

        /// <summary>
        /// Reads and switches the Cordage logger's advanced logging state directly. Nothing is
        /// stored here.
        /// </summary>
        public static bool IsAdvancedLoggingEnabled
        {
            get
            {
                return RSLogger.isAdvancedLoggingEnabled();
            }
            set
            {
                if (value)
                {
                    RSLogger.enableAdvancedLogging();
                }
                else
                {
                    RSLogger.disableAdvancedLogging();
                }
            }
        }
    }
}
