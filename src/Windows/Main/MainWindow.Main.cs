/*
 * Core of the single main window. It builds the order grid's columns and wires folder, selection
 * and controller events to grid refresh requests and to the commands' can-execute state. It starts
 * and stops the background workers, and it writes to the message console from any thread. Menu
 * jobs run through ForEachSelectedOrder, which copies the current folder's selected rows and runs
 * an action on each, throttled, under the shared progress dialog, counting progress on the UI
 * thread. Interlocked counters (operations, downloads) and volatile flags carry state between
 * worker threads and the UI. StartBackgroundProcesses and StopBackgroundProcesses are guarded, so
 * a repeated call does nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using com.nortetor.cordage.notificationcenter;
using com.nortetor.cordage.plugins.automation;
using com.nortetor.cordage.readycloud.websocket.notifications;
using ReadyShipper.App;
using ReadyShipper.Builders;
using ReadyShipper.Commands;
using ReadyShipper.Constants;
using ReadyShipper.Cordage.Notifications;
using ReadyShipper.Cordage.Settings;
using ReadyShipper.Diagnostic.Logs;
using ReadyShipper.Diagnostic.UI;
using ReadyShipper.Enumerators;
using ReadyShipper.Model;
using ReadyShipper.Model.Folders;
using ReadyShipper.ReadyCloud;
using ReadyShipper.UserControls.Inspector;
using ReadyShipper.UserControls.Movement;
using ReadyShipper.Utils.Subjects;
using ReadyShipper.ViewModels;
using ReadyShipper.ViewModels.Automation.Rules;
using ReadyShipper.ViewModels.Dialogs.Progress;
using ReadyShipper.ViewModels.Inspector;
using ReadyShipper.ViewModels.Main;
using ReadyShipper.ViewModels.Main.ProgressPanel;
using ReadyShipper.Windows.Dialogs.Progress;
using ReadyShipper.Windows.LoadingStatus;
using ReadyShipper.Windows.Settings;
using SessionProvider = com.nortetor.cordage.readycloud.session.SessionProvider;

namespace ReadyShipper.Windows.Main
{
    /// <summary>
    /// The main window: one instance for the whole run, created on first use and shown after
    /// sign-in. It holds the order grid, the folders, the inspector and the message console, and
    /// runs the jobs started from its menus on the selected orders.
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// Work done for one selected order: its index in the selection's rows, the order, the
        /// run's cancellation source and this window.
        /// </summary>
        public delegate void ForEachSelectedOrderAction(int index, Order order, CancellationTokenSource cancelToken, MainWindow uiWrapper);

        #region Commands

        /// <summary>
        /// The commands are static and get the window as their argument w. RefreshCommands makes
        /// all of them re-check their can-execute conditions against this window.
        /// </summary>
        public static readonly MainRelayCommand VoidCommand = new MainRelayCommand(w => w.VoidOrderList(), CanVoid);
        public static readonly MainRelayCommand TrackCommand = new MainRelayCommand(w => w.TrackOrderList(), CanTrack);
        public static readonly MainRelayCommand CreateReturnLabelsCommand = new MainRelayCommand(async w => await w.CreateReturnOrdersAsync());
        public static readonly MainRelayCommand CancelCommand = new MainRelayCommand(w => w.DoCancel(), CanCancel);
        public static readonly MainRelayCommand CombineItemsCommand = new MainRelayCommand(async w => await w.CombineOrderItemsAsync(), CanCombineItems);
        public static readonly MainRelayCommand BreakUpItemsCombiningCommand = new MainRelayCommand(async w => await w.BreakUpItemsCombiningAsync(), CanBreakUpItemsCombining);
        public static readonly MainRelayCommand CombineCommand = new MainRelayCommand(async w => await w.CombineAsync(), CanCombine);
        public static readonly MainRelayCommand VerifyAddressCommand = new MainRelayCommand(w => w.VerifyAddress(), CanVerifyAddress);
        public static readonly MainRelayCommand CreateAnInsureShieldClaimCommand = new MainRelayCommand(w => w.CreateAnInsureShieldClaim(), w => w.IsClaimCreationAvailable());
        public static readonly MainRelayCommand CheckInsureShieldClaimStatusCommand = new MainRelayCommand(w => w.CheckInsureShieldClaimStatus(), w => w.IsClaimStatusVerificationAvailable());
        public static readonly MainRelayCommand UploadAnInsureShieldClaimDocumentCommand = new MainRelayCommand(w => w.UploadAnInsureShieldClaimDocument(), w => w.IsDocumentUploadingAvailable());
        public static readonly MainRelayCommand BackupSettingsCommand = new MainRelayCommand(w => w.BackupSettingsClickHandler());
        public static readonly MainRelayCommand RestoreSettingsCommand = new MainRelayCommand(w => w.RestoreSettingsClickHandler());
        /// <summary>
        /// Bound to Escape in the import window, which passes this window as the command parameter.
        /// </summary>
        public static readonly MainRelayCommand GoToKeyedImportPageBackCommand = new MainRelayCommand(w => w.GoToKeyedImportPageBack(), w => w.IsKeyedImportActive());

        #endregion

        private static MainWindow _instance;

        /// <summary>
        /// Grid refresh requests are pushed into this subject. Its subscriber, set in the
        /// constructor, runs PerformMainGridRefreshing and blocks until each refresh ends.
        /// </summary>
        private readonly DebounceSubject<byte> _mainGridResfreshingSubject = new DebounceSubject<byte>(0);
        private readonly object _mainGridRefreshingLocker = new object();
        private volatile bool _isMainGridRefreshing;

        private readonly ProgressPanelStatusCache _progressPanelStatusCache = new ProgressPanelStatusCache();
        private readonly AuthorizationRequiredNotificationsManager _authorizationRequiredNotificationsManager = new AuthorizationRequiredNotificationsManager();
        /// <summary>
        /// Makes StartBackgroundProcesses and StopBackgroundProcesses do nothing when called twice
        /// in a row.
        /// </summary>
        private bool _areBackgroundProcessesStarted;
        /// <summary>
        /// Nesting depth of BeginOperation and EndOperation; it is changed only through
        /// Interlocked.
        /// </summary>
        private int _operationsCount;
        /// <summary>
        /// Number of folder downloads in flight. The loading strip is shown when it goes from 0 to
        /// 1 and hidden when it goes back to 0.
        /// </summary>
        private int _downloadsCount;
        /// <summary>
        /// The grid scrolls by rows, so its vertical offset is the index of the first row shown.
        /// </summary>
        private volatile int _firstVisibleRowIndex;
        /// <summary>
        /// Created at most once per run, the first time the background processes start with the log
        /// window option on.
        /// </summary>
        private LogWindow _logWindow;

        /// <summary>
        /// Set by the shipping and printing jobs while they run; DoCancel stops them through
        /// CancelShipment.
        /// </summary>
        private volatile bool _shippingInProgress;
        /// <summary>
        /// Cancelled through CancelShipment, which checks for null first, because the source does
        /// not exist until a shipping job has set it.
        /// </summary>
        private CancellationTokenSource _shippingTokenSource;
        private volatile bool _voidingInProgress;
        private CancellationTokenSource _voidingTokenSource;
        private volatile bool _combiningInProgress;
        private volatile bool _doCancelCommand;

        /// <summary>
        /// Created on the first read. The constructor is private, so this property is the only way
        /// to get the window.
        /// </summary>
        public static MainWindow Instance => _instance ?? (_instance = new MainWindow());

        public MainWindowViewModel ViewModel { get; }

        public InspectorViewModel InspectorViewModel { get; }

        public bool IsClosing { get; private set; }

        public bool IsMovementMode { get; private set; }

        /// <summary>
        /// The enabled automation rules that have a hotkey.
        /// </summary>
        public List<RuleViewModel> RegisteredAutomationRules { get; } = new List<RuleViewModel>();

        private MainWindow()
        {
            // Set first: windows created while this one is built ask for Instance.
            _instance = this;

            ViewModel = new MainWindowViewModel();
            InspectorViewModel = new InspectorViewModel();
            // The inspector shares the main view model's packaging names, and it asks the main
            // view model to reload the selected orders when they go stale.
            InspectorViewModel.PackagingNames = ViewModel.PackagingNames;
            InspectorViewModel.DirtyOrdersReloadingRequested += ViewModel.LoadSelectedOrdersAsync;
            // The inspector listens for connection state changes; StartBackgroundProcesses posts
            // the first one.
            NotificationCenter.defaultCenter().addObserver(InspectorViewModel, nameof(InspectorViewModel.WebSocketServiceStateChangedEventHandler),
                WebSocketNotifications.WebSocketServiceStateChangedNotification, null);

            // DataContext is set before InitializeComponent, so the markup's bindings find the
            // view model as soon as they are created.
            DataContext = ViewModel;
            InitializeComponent();

            // The inspector needs its view model before the selection reaches it.
            InspectorPanel.DataContext = InspectorViewModel;
            InspectorPanel.Selection = ViewModel.Selection;
            // The inspector's Mode follows InspectorMode through a binding with an explicit
            // source, because the panel's own DataContext is the inspector view model.
            InspectorPanel.SetBinding(InspectorControl.ModeProperty, new Binding(nameof(MainWindowViewModel.InspectorMode)) { Source = ViewModel });

            // Columns are built only here. Later view-settings changes only toggle their
            // visibility, in MenuItem_ViewSettings_OnClick.
            BuildOrderColumns(ViewSettingsViewModelFactory.OfOrder(null));

            // Wait makes the subscriber block until the refresh is done, so one refresh ends
            // before the subscriber handles the next value.
            _mainGridResfreshingSubject.Subscribe(v => PerformMainGridRefreshing().Wait());
            SubscribeEvents();
            InitShipping();
        }

        private void SubscribeEvents()
        {
            var folders = ViewModel.FoldersController;
            // Row events pass the row's UI index, converted from the content index where the event
            // gives one. Count, content and sorting changes refresh the folder without an index.
            folders.OrderAdded += (s, folder, args) => RequestMainGridRefreshingIfNeeded(folder, folder.GetUIIndexByContentIndex(args.Index));
            folders.OrderReplaced += (s, folder, args) => RequestMainGridRefreshingIfNeeded(folder, folder.GetUIIndexByContentIndex(args.Index));
            folders.OrderRemoved += (s, folder, args) => RequestMainGridRefreshingIfNeeded(folder, args.UIIndex);
            folders.OrderMoved += (s, folder, args) => RequestMainGridRefreshingIfNeeded(folder, args.NewUIIndex);
            // The index used is the row's old position, from before it was shown or hidden.
            folders.UIOrderVisibilityChanged += (s, folder, args) => RequestMainGridRefreshingIfNeeded(folder, args.OldUIIndex);
            folders.UIOrdersCountChanged += (s, folder, args) => RequestMainGridRefreshing(folder);
            folders.FolderCustomContentLoaded += (s, folder) => RequestMainGridRefreshing(folder);
            folders.FolderRCSortingChanged += (s, folder) => RequestMainGridRefreshing(folder);
            folders.BrokenContentFound += (s, folder, args) => AddErrorLogWithDispatcher($"{folder.Title} can't be loaded. {args.Reason}");

            ViewModel.CurrentFolderChanged += (s, args) =>
            {
                // A null folder skips the sort marks but still refreshes the grid.
                if (args.Folder != null)
                {
                    RefreshGridSortIndications(args.Folder);
                }
                RequestMainGridRefreshing();
            };
            // The vertical offset is cast to the row index on every scroll, so IsInActivePages
            // compares against the rows on screen.
            _dataGridOrders.AddHandler(ScrollViewer.ScrollChangedEvent, new ScrollChangedEventHandler((s, e) => _firstVisibleRowIndex = (int)e.VerticalOffset));
            // Changes to the selection, the inspector's orders or the online state make the
            // commands re-check whether they can run.
            ViewModel.Selection.Changed += (s, e) => RefreshCommands();
            InspectorViewModel.Orders.CollectionChanged += (s, e) => RefreshCommands();
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
            ViewModel.AutomaticViewFormRefreshingEnabled += ViewModel_AutomaticViewFormRefreshingEnabled;
            ViewModel.AutomaticViewFormRefreshingDisabled += ViewModel_AutomaticViewFormRefreshingDisabled;

            // Void events may come from a worker thread. ShowProgressPanel and AddLog move to the
            // UI thread themselves, so these handlers need no dispatcher.
            ViewModel.VoidController.Voiding += (s, order) => ShowProgressPanel(true, ProgressType.Voiding, $"Voiding {order.OrderNumber} ...");
            ViewModel.VoidController.Voided += (s, order) => AddLog($"Order {order.OrderNumber} was voided.", SeverityLevel.Warn, null, Brushes.Green);
            ViewModel.VoidController.VoidingFailed += (s, reason) => AddErrorLog(reason);
            ViewModel.VoidController.VoidsCompleted += s => ShowProgressPanel(false, ProgressType.Voiding);

            // Print worker messages always go through the dispatcher variant, which adds the line
            // without waiting for it.
            ViewModel.PrintWorker.MessagePosted += (message, severityLevel, textColor) => AddLogWithDispatcher(message, severityLevel, null, textColor);

            // The strip over the grid shows while folder pages are downloading.
            ViewModel.Controller.Downloading += () =>
            {
                // Interlocked keeps the count right across concurrent downloads. With three
                // overlapping downloads, the strip is shown once at the first and hidden once
                // after the third ends.
                if (Interlocked.Increment(ref _downloadsCount) == 1)
                {
                    Dispatcher.BeginInvoke(new Action(() => LoadingStatusWindow.Instance.ShowStatus("Loading orders ...",
                        new BitmapImage(new Uri("pack://application:,,,/Images/data_grid/rc-arrows.png")))));
                }
            };
            ViewModel.Controller.Downloaded += () =>
            {
                if (Interlocked.Decrement(ref _downloadsCount) == 0)
                {
                    Dispatcher.BeginInvoke(new Action(() => LoadingStatusWindow.Instance.HideStatus()));
                }
            };
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other property changes are ignored here.
            if (e.PropertyName != nameof(MainWindowViewModel.IsOnline))
            {
                return;
            }

            AddLog(ViewModel.IsOnline ? "Online." : "Offline. Changes are not sent to ReadyCloud until you go back online.", SeverityLevel.Warn);
            RefreshCommands();
        }

        #region Start and stop

        /// <summary>
        /// Back to an empty window before a (new) session is shown.
        /// </summary>
        public void Reset()
        {
            // Movement mode is switched off first, so its panel content is dropped before the view
            // model is reset.
            if (IsMovementMode)
            {
                SwitchMovementMode();
            }

            ViewModel.Reset();
            InspectorViewModel.Orders.Clear();
        }

        public void Init()
        {
            ViewModel.Init();
            ReloadRegisteredAutomationRules();
        }

        public void AddInitialLogs()
        {
            AddLog($"ReadyShipper {ReadyShipperApplication.CurrentVersionString} started.");
            AddLog($"Signed in to {Session.CurrentSession.OrganizationName}.");
            if (ReadyShipperApplication.IsStageMode)
            {
                AddLog("Working with the ReadyCloud stage server.", SeverityLevel.Warn);
            }
        }

        public void StartBackgroundProcesses()
        {
            // Repeated calls do nothing until StopBackgroundProcesses clears the flag.
            if (_areBackgroundProcessesStarted)
            {
                return;
            }
            _areBackgroundProcessesStarted = true;

            ViewModel.StartOrdersSynchronizer();
            ViewModel.StartFolderSizesRefreshing();
            ViewModel.AutoImportWorker.Init();
            ViewModel.AutoImportWorker.Start();
            ViewModel.PrintWorker.Start();
            _authorizationRequiredNotificationsManager.Observe();

            // The program starts online; the Offline menu takes it offline.
            NotificationCenter.defaultCenter().postNotification(WebSocketNotifications.WebSocketServiceStateChangedNotification, java.lang.Boolean.TRUE);
            // Applies the saved setting as if the view model had raised its refreshing-disabled
            // event.
            if (Settings7.Instance.PreventViewFormRefreshing)
            {
                ViewModel_AutomaticViewFormRefreshingDisabled(ViewModel);
            }

            // The log window and its trace listener are made only once per run, even when the
            // processes are stopped and started again.
            if (Options.IsLogWindowEnabled && _logWindow == null)
            {
                _logWindow = new LogWindow();
                Trace.Listeners.Add(new GuiTraceListener(_logWindow._logTextBox));
                _logWindow.Show();
            }
        }

        public void StopBackgroundProcesses()
        {
            if (!_areBackgroundProcessesStarted)
            {
                return;
            }
            _areBackgroundProcessesStarted = false;

            ViewModel.StopOrdersSynchronizer();
            ViewModel.StopFolderSizesRefreshing();
            ViewModel.AutoImportWorker.Stop();
            ViewModel.PrintWorker.Stop();
            _authorizationRequiredNotificationsManager.StopObserving();
        }

        /// <summary>
        /// The workers that raise refresh requests are stopped before the refresh subject is
        /// disposed.
        /// </summary>
        public void Dispose()
        {
            StopBackgroundProcesses();
            _mainGridResfreshingSubject.Dispose();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // IsClosing is true while the Closing handlers run, and it stays true afterwards only
            // if none of them cancelled the close.
            IsClosing = true;
            base.OnClosing(e);
            IsClosing = !e.Cancel;
        }

        /// <summary>
        /// Hidden dialogs stay open, so closing the main window ends the program itself.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Current can be null here, so the ?. skips the shutdown in that case.
            Application.Current?.Shutdown();
        }

        /// <summary>
        /// Ends the session after ReadyCloud refused it and goes back to the login window. The
        /// login window can be shown once per run (NavigationController.Initialize), so the
        /// program starts again without the saved token, which opens on the login window.
        /// </summary>
        public void DoSignOut()
        {
            StopBackgroundProcesses();

            NativeSettings.Instance.ReadyCloudToken = null;
            NativeSettings.Instance.Save();
            SessionProvider.setCurrent(null, null, null);

            Process.Start(Assembly.GetEntryAssembly().Location);
            Application.Current.Shutdown();
        }

        private void ReloadRegisteredAutomationRules()
        {
            // Rebuilt from scratch each time and holding only enabled rules with a non-blank
            // hotkey, so disabling a rule or removing its hotkey stops the key at once.
            RegisteredAutomationRules.Clear();
            RegisteredAutomationRules.AddRange(AutomationRuleManager.getInstance().getRules().ToNativeList<AutomationRule>()
                .Where(rule => rule.isEnabled() && !string.IsNullOrWhiteSpace(rule.getHotkey()))
                .Select(rule => new RuleViewModel(rule)));
        }

        #endregion

        #region Message console

        /// <summary>
        /// Can be called from any thread. Off the UI thread the call re-posts itself through the
        /// dispatcher. While the console does not exist yet, for example during construction before
        /// InitializeComponent, the message goes to Log.Info only.
        /// </summary>
        public static void AddLog(string message, int severityLevel = SeverityLevel.Info, string date = null, Brush foreground = null)
        {
            var console = Instance.MessageConsole;
            if (console == null)
            {
                Log.Info("Application log {0}", message);
                return;
            }

            // A caller off the UI thread gets the dispatcher variant.
            if (!console.Dispatcher.CheckAccess())
            {
                AddLogWithDispatcher(message, severityLevel, date, foreground);
                return;
            }

            // Errors default to red text. An explicit brush takes precedence, such as the green
            // used for voided orders.
            console.AddLog(message, date, foreground ?? (severityLevel == SeverityLevel.Error ? Brushes.Red : null));
        }

        /// <summary>
        /// For callers off the UI thread: the line is added there, without waiting for it.
        /// </summary>
        public static void AddLogWithDispatcher(string message, int severityLevel = SeverityLevel.Info, string date = null, Brush foreground = null)
        {
            // BeginInvoke queues the call, so the caller returns before the line is added.
            InAppDispatcher(() => AddLog(message, severityLevel, date, foreground));
        }

        public static void AddErrorLog(string message)
        {
            AddLog(message, SeverityLevel.Error);
        }

        /// <summary>
        /// uiAction runs on the UI thread right after the line is added.
        /// </summary>
        public static void AddErrorLogWithDispatcher(string message, Action uiAction = null)
        {
            InAppDispatcher(() =>
            {
                AddErrorLog(message);
                uiAction?.Invoke();
            });
        }

        public static void AddErrorLogWithDispatcher(string title, string message)
        {
            // For example, the title "Print" with the message "No printer" gives "<b>Print</b>. No
            // printer".
            AddErrorLogWithDispatcher($"<b>{title}</b>. {message}");
        }

        private static void InAppDispatcher(Action action)
        {
            // When Current is null the action is dropped without running.
            Application.Current?.Dispatcher.BeginInvoke(action);
        }

        private void MessageConsole_OnSettingsAddressLinkHandling(object sender, AddressType addressType, string field)
        {
            SettingsWindow.Instance.ShowDialogAndGoTo(addressType, field);
        }

        private async void MessageConsole_OnInspectorAddressLinkHandling(object sender, AddressType addressType, long id, string field)
        {
            // The inspector is sent to the field only after the search for the order id in the
            // all-orders folder has completed.
            await SearchAndNavigateTo((CompactOrderFolder)ViewModel.FoldersController.AllOrders, id);
            InspectorPanel.GoToAddressField(addressType, field);
        }

        private void MessageConsole_OnDateRangeLinkHandling(object sender, DateRangeType rangeType)
        {
            ViewModel.SelectDateRange(rangeType);
        }

        #endregion

        #region UI thread

        public void InUIthread(Action action)
        {
            // Invoke blocks the caller until the action has run on the UI thread; a call made on
            // the UI thread runs the action directly.
            Dispatcher.Invoke(action);
        }

        public void InUIthread(Action<MainWindow> action)
        {
            Dispatcher.Invoke(() => action(this));
        }

        public T InUIthread<T>(Func<MainWindow, T> function)
        {
            return Dispatcher.Invoke(() => function(this));
        }

        #endregion

        #region Operations

        /// <summary>
        /// Operations may nest; the first one clears an earlier cancel request.
        /// </summary>
        public void BeginOperation()
        {
            // Only the outermost BeginOperation resets the cancel flag, so a nested operation does
            // not undo a Cancel pressed during the outer one.
            if (Interlocked.Increment(ref _operationsCount) == 1)
            {
                _doCancelCommand = false;
            }

            RefreshCommands();
        }

        public void EndOperation()
        {
            // An unmatched EndOperation would take the count below zero, and it is put back to 0.
            // For example, a count of 0 becomes -1 and is then reset to 0.
            if (Interlocked.Decrement(ref _operationsCount) < 0)
            {
                Interlocked.Exchange(ref _operationsCount, 0);
            }

            RefreshCommands();
        }

        public void CancelShipment()
        {
            // Cancels once at most, and does nothing when no shipping source exists yet.
            if (_shippingTokenSource?.IsCancellationRequested == false)
            {
                _shippingTokenSource.Cancel();
            }
        }

        public void ShowProgressPanel(bool isVisible, ProgressType type, string text = null)
        {
            // The status object is looked up by visibility, type and text. It is then applied on
            // the UI thread without waiting, so this method can be called from any thread.
            var status = _progressPanelStatusCache.GetOrAdd(isVisible, type, text);
            Dispatcher.BeginInvoke(new Action(() => ViewModel.ProgressStatus = status));
        }

        private void RefreshCommands()
        {
            // Posted rather than invoked, so a worker thread that calls this never waits for the
            // UI thread.
            Dispatcher.BeginInvoke(new Action(() => MainRelayCommand.RaiseCanExecuteChangedForAllCommands(this)));
        }

        /// <summary>
        /// Runs action for every selected order of the current folder, at most throttleSize at
        /// once, with the shared progress dialog of type T; the dialog's Cancel stops the run.
        /// </summary>
        public Task ForEachSelectedOrder<T>(ForEachSelectedOrderAction action, byte throttleSize = 5)
            where T : ProgressIndicationViewModel
        {
            return ForEachSelectedOrder<T>(null, action, throttleSize);
        }

        public async Task ForEachSelectedOrder<T>(string title, ForEachSelectedOrderAction action, byte throttleSize = 5)
            where T : ProgressIndicationViewModel
        {
            // The folder and the selected rows are copied at the start, so selection changes
            // during the run do not change which orders are processed.
            var folder = ViewModel.Selection.CurrentFolder;
            var uiIndexes = ViewModel.Selection.UIIndexes.ToList();
            // With no folder or no selected rows, the method returns without locking or showing
            // the dialog.
            if (folder == null || uiIndexes.Count == 0)
            {
                return;
            }

            // The shared dialog is locked for this run, and the finally block unlocks it even if
            // the run throws. The dialog's token source also serves as the run's cancellation
            // source.
            var showTokenSource = await GlobalProgressIndicationDialog.Instance.LockAsync<T>(title);
            try
            {
                // Progress runs from 0 to the number of selected rows, and each finished action
                // adds one.
                GlobalProgressIndicationDialog.Instance.Reset(uiIndexes.Count);

                var task = ViewModel.CreateForEachOrderBuilder(folder)
                    .UseUiIndexes(uiIndexes)
                    .Throttle(throttleSize)
                    .SetAction((index, order, cancelSource) =>
                    {
                        // The builder passes content indexes; the action gets the matching UI
                        // index, which is the same kind of index as the selection.
                        action(folder.GetUIIndexByContentIndex(index), order, cancelSource, this);
                        // The progress step runs on its own task, so the worker does not block on
                        // Dispatcher.Invoke while the UI thread is busy.
                        new Task(() => InUIthread(w => GlobalProgressIndicationDialog.Instance.Increase())).Start();
                    })
                    .SetCancellationTokenSource(showTokenSource)
                    .Run()
                    .ContinueWith(t => { }, TaskScheduler.FromCurrentSynchronizationContext());

                // The dialog is started while the run is already going. It gets the same token
                // source, so its Cancel reaches the run.
                GlobalProgressIndicationDialog.Instance.ShowDialogWithDelay(showTokenSource);

                await task;
            }
            finally
            {
                GlobalProgressIndicationDialog.Instance.Unlock();
            }
        }

        #endregion

        #region Folders and grid

        /// <summary>
        /// Where the order is in the folder (a content index), loading the folder's pages until it
        /// is found; null when the folder does not hold it.
        /// </summary>
        public async Task<int?> PerformOrderSearch(CompactOrderFolder folder, long id)
        {
            ShowProgressPanel(true, ProgressType.DownloadingOrders, "Searching for the order ...");
            try
            {
                return await new SearchBuilder<Order, int?>(ViewModel.Controller, ViewModel.SyncController, folder, id).Run();
            }
            finally
            {
                // The progress panel is hidden even when the search throws.
                ShowProgressPanel(false, ProgressType.DownloadingOrders);
            }
        }

        /// <summary>
        /// The folder's rows are loaded again the next time they are shown.
        /// </summary>
        public void MarkFolderAsDirty(CompactOrderFolder folder)
        {
            folder.MarkContentAsDirty();
            folder.MarkAsOutOfDate();
            ViewModel.RefreshFolderSizesAsync(folder);
            RequestMainGridRefreshing(folder);
        }

        public void DeleteOrderFromTable(long id)
        {
            ViewModel.ForceRemoveRange(new List<long> { id });
        }

        /// <summary>
        /// Whether a row is near enough to the rows on screen (within a folder page) to be shown
        /// soon.
        /// </summary>
        protected bool IsInActivePages(int index)
        {
            var folder = ViewModel.Selection.CurrentFolder;
            if (folder == null || index < 0)
            {
                return false;
            }

            // Works on UI indexes. For example, with the first visible row at 120 and 100 items
            // per page, rows 20 to 220 count as active.
            return Math.Abs(index - _firstVisibleRowIndex) <= folder.MaximumItemsPerPage;
        }

        /// <summary>
        /// One column per OrderViewModel property with a display name; a column sorts by the
        /// ReadyCloud field named in its short name, and columns without one do not sort. The
        /// icon column is not offered in the view settings, so it is always shown.
        /// </summary>
        private void BuildOrderColumns(ViewSettingsViewModel viewSettings)
        {
            var visibleColumns = viewSettings.GetVisibleColumns();
            // Reflection over OrderViewModel's public properties; only properties whose
            // DisplayAttribute has a Name become columns.
            var properties = typeof(OrderViewModel).GetProperties()
                .Select(property => new { Property = property, Display = property.GetCustomAttribute<DisplayAttribute>() })
                .Where(p => p.Display?.Name != null)
                .OrderBy(p => (uint)viewSettings.GetDisplayIndex(p.Display.Name));

            foreach (var p in properties)
            {
                DataGridColumn column;
                // Display names ending in "[Icon]" get an image column 16 units wide bound to the
                // property; all others get text columns.
                if (p.Display.Name.EndsWith("[Icon]"))
                {
                    var image = new FrameworkElementFactory(typeof(Image));
                    image.SetValue(WidthProperty, 16.0);
                    image.SetBinding(Image.SourceProperty, new Binding(p.Property.Name));
                    column = new DataGridTemplateColumn { CellTemplate = new DataTemplate { VisualTree = image } };
                }
                else
                {
                    column = new DataGridTextColumn { Binding = new Binding(p.Property.Name) };
                }

                column.Header = p.Display.Name;
                column.SortMemberPath = p.Display.ShortName;
                column.CanUserSort = p.Display.ShortName != null;
                column.Visibility = GetColumnVisibility(column, visibleColumns);
                _dataGridOrders.Columns.Add(column);
            }
        }

        private void MenuItem_ViewSettings_OnClick(object sender, RoutedEventArgs e)
        {
            // The headers of the columns shown now seed the dialog, so it opens on the current
            // layout.
            var visibleColumns = _dataGridOrders.Columns.Where(c => c.Visibility == Visibility.Visible).Select(c => c.Header as string).ToList();
            var viewSettings = ViewSettingsViewModelFactory.OfOrder(visibleColumns);
            // Anything but a true result (false or null) leaves the columns as they are.
            if (new ViewSettingsWindow(viewSettings).ShowDialog() != true)
            {
                return;
            }

            visibleColumns = viewSettings.GetVisibleColumns();
            foreach (var column in _dataGridOrders.Columns)
            {
                column.Visibility = GetColumnVisibility(column, visibleColumns);
            }
        }

        private static Visibility GetColumnVisibility(DataGridColumn column, List<string> visibleColumns)
        {
            // Template (icon) columns are always visible. Text columns are visible when their
            // header is in the list, compared case-sensitively by List.Contains.
            return column is DataGridTemplateColumn || visibleColumns.Contains(column.Header as string) ? Visibility.Visible : Visibility.Collapsed;
        }

        #endregion

        #region Menus

        public void SwitchMovementMode()
        {
            // Each call flips the mode. Turning it on puts a new MovementControl in the panel, and
            // turning it off clears the panel.
            IsMovementMode = !IsMovementMode;
            MovementPanel.Content = IsMovementMode ? new MovementControl(InspectorViewModel) : null;
        }

        private void MenuItem_Settings_OnClick(object sender, RoutedEventArgs e)
        {
            SettingsWindow.Instance.ShowDialog();
        }

        private void MenuItem_ImportOrders_OnClick(object sender, RoutedEventArgs e)
        {
            ReadyShipper.Windows.Import.ImportOrderWindow.Instance.Show();
        }

        private void MenuItem_ExportOrders_OnClick(object sender, RoutedEventArgs e)
        {
            ReadyShipper.Windows.Export.ExportOrderWindow.Instance.Show();
        }

        /// <summary>
        /// The recipe names are read again each time the Orders menu opens; its own submenus
        /// opening do not count.
        /// </summary>
        private void RecipesMenuItem_OnSubmenuOpened(object sender, RoutedEventArgs e)
        {
            // SubmenuOpened bubbles up from nested submenus; only the event raised by this menu
            // item itself reloads the recipe names.
            if (!ReferenceEquals(e.OriginalSource, sender))
            {
                return;
            }

            ViewModel.ReloadRecipeNames();
        }

        #endregion
    }
}
