/*
 * Binds the main window to the order folders and their selection. The constructor subscribes to
 * selection, folder, order view, settings, timer, live-update and sync events. Choosing a folder
 * resets the grid rows and refreshes stale folder sizes, and a change to a view or its visibility
 * adds or removes that folder. Loading, voiding and product import run through builders made from
 * the shared Controller, the SyncController and a folder, usually driven by the selection's UI
 * indexes. Work arriving on other threads changes bound state through the UI context captured at
 * construction. Reset returns to an empty state and Init starts the first loads, and both make the
 * inbox the current folder.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using com.nortetor.cordage.notificationcenter;
using com.nortetor.cordage.plugins.automation;
using com.nortetor.cordage.plugins.scripting.recipes;
using ReadyShipper.Builders;
using ReadyShipper.Commands;
using ReadyShipper.Constants;
using ReadyShipper.Controllers;
using ReadyShipper.Cordage.Settings;
using ReadyShipper.Enumerators;
using ReadyShipper.Import;
using ReadyShipper.Model;
using ReadyShipper.Model.Buffers;
using ReadyShipper.Model.Folders;
using ReadyShipper.Model.Folders.Events;
using ReadyShipper.Printing;
using ReadyShipper.ReadyCloud;
using ReadyShipper.Utils.UI;
using ReadyShipper.Utils.UI.MultiSelectorBehaviors;
using ReadyShipper.ViewModels.Dialogs.Progress;
using ReadyShipper.ViewModels.Folders;
using ReadyShipper.ViewModels.Main.DateRange;
using ReadyShipper.ViewModels.Main.Events;
using ReadyShipper.ViewModels.Main.ProgressPanel;
using ReadyShipper.ViewModels.Main.Selection;
using ReadyShipper.ViewModels.Products;
using ReadyShipper.ViewModels.Reports;
using ReadyShipper.ViewModels.Tables;
using ReadyShipper.Windows.Main;

namespace ReadyShipper.ViewModels.Main
{
    /// <summary>
    /// State behind the main window: the order folders and ReadyCloud order views, the current
    /// folder with its selected rows, the date range and search text applied to the folders, the
    /// products, the packaging names, the online state and the jobs run over the selected orders.
    /// </summary>
    public class MainWindowViewModel : OrdersTableViewModel, IReportOwner
    {
        public delegate void AutomaticViewFormRefreshingEventHandler(MainWindowViewModel sender);

        /// <summary>
        /// Folder sizes that are older than this are asked of ReadyCloud again.
        /// </summary>
        private const int FolderSizesRefreshingIntervalInMilliseconds = 60000;

        /// <summary>
        /// SynchronizationContext.Current belongs to the thread that runs the constructor, and a
        /// thread-pool thread has none. The live-update handler and the product import use this
        /// context to change bound properties and collections.
        /// </summary>
        private readonly SynchronizationContext _uiContext = SynchronizationContext.Current;
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread and repeats until stopped.
        /// The interval is 60000 ms, so the first tick comes one full minute after
        /// StartFolderSizesRefreshing.
        /// </summary>
        private readonly System.Timers.Timer _folderSizesTimer = new System.Timers.Timer(FolderSizesRefreshingIntervalInMilliseconds);
        private readonly WebSocketSupportValidator _webSocketSupportValidator = new WebSocketSupportValidator();
        private DateRangeTypeItem _selectedDateRange;
        private ProductFolderViewModel _selectedProductFolder;
        private bool _enableProductTable;
        private InspectorMode _inspectorMode;
        /// <summary>
        /// The value starts as online, so the sync handlers show the syncing and synced states
        /// until a WebSocket state notification reports otherwise.
        /// </summary>
        private bool _isOnline = true;
        private ProgressPanelStatusEntry _progressStatus = new ProgressPanelStatusEntry(false, ProgressType.No, null);

        public event AutomaticViewFormRefreshingEventHandler AutomaticViewFormRefreshingEnabled;
        public event AutomaticViewFormRefreshingEventHandler AutomaticViewFormRefreshingDisabled;
        public event CurrentFolderChangedEventHandler CurrentFolderChanged;

        public MainWindowViewModel()
        {
            RowToIndexConverter = new OrderViewModelToIndexConveter(Rows);
            // The order of this list matters: AllProductsFolder reads index 0 and
            // RecentProductsFolder reads index 1. Inserting a folder ahead of these two would
            // change what both properties return.
            ProductTypes = new ObservableCollection<ProductFolderViewModel>
            {
                new AllProductFolderViewModel(),
                new RecentProductFolderViewModel()
            };
            // Custom is left out of the presets so that the list holds a single entry for it, the
            // shared CustomDateRange instance added on the next line.
            // CustomDateRange_PropertyChanged compares the selection with that instance by
            // reference.
            DateRangeTypes = new ObservableCollection<DateRangeTypeItem>(
                Enum.GetValues(typeof(DateRangeType)).Cast<DateRangeType>()
                    .Where(type => type != Enumerators.DateRangeType.Custom)
                    .Select(type => new DateRangeTypeItem(EnumHelper.GetDisplayName(type), type)));
            DateRangeTypes.Add(CustomDateRange);
            ClearDateRangeCommand = new RelayCommand(ClearDateRange);

            Selection.PropertyChanged += Selection_PropertyChanged;
            Selection.Changed += (s, e) => OnPropertyChanged(nameof(HasAnySelection));
            FoldersController.UIOrdersCountChanged += FoldersController_UIOrdersCountChanged;
            // A change to a folder's ReadyCloud filter makes its cached size stale, so only that
            // folder's size is requested again.
            FoldersController.FolderRCFilterChanged += (s, folder) => RefreshFolderSizesAsync(folder);
            OrderViews.ViewAdded += (s, view) => ShowOrderView(view);
            OrderViews.ViewVisibilityStateChanged += (s, view) => ShowOrderView(view);
            OrderViews.ViewRemoved += (s, view) => Folders.Remove(view);
            CustomDateRange.PropertyChanged += CustomDateRange_PropertyChanged;
            Settings7.Instance.PropertyChanged += Settings_PropertyChanged;
            // Each tick passes a copy of the folder list taken when the tick fires, not the live
            // collection.
            _folderSizesTimer.Elapsed += (s, e) => RefreshFolderSizesAsync(Folders.ToArray());

            // Orders are synchronized more often while ReadyCloud's live updates do not arrive.
            _webSocketSupportValidator.Failed += (s, frequency) => SyncController.Interval = frequency;
            _webSocketSupportValidator.Verified += (s, frequency) => SyncController.Interval = frequency;
            // Both handlers are attached before Initialize, so any result it reports already
            // reaches SyncController.Interval.
            _webSocketSupportValidator.Initialize(OrderBuffer.Instance);

            // While offline, both sync events show the error state, whatever the synchronization
            // reports.
            SyncController.Synchronizing += () => SyncButton.ChangeState(IsOnline ? Sync.Ing : Sync.Error);
            SyncController.Synchronized += () => SyncButton.ChangeState(IsOnline ? Sync.Ed : Sync.Error);

            // The observer is registered with the name of the handler method, taken with nameof,
            // so the handler must stay public and keep its Notification parameter.
            NotificationCenter.defaultCenter().addObserver(this, nameof(WebSocketServiceStateChangedEventHandler),
                com.nortetor.cordage.readycloud.websocket.notifications.WebSocketNotifications.WebSocketServiceStateChangedNotification, null);
        }

        #region Folders, rows and selection

        public OrderFoldersController FoldersController { get; } = new OrderFoldersController();

        public OrderViewsController OrderViews { get; } = new OrderViewsController();

        public SelectionController Selection { get; } = new SelectionController();

        public SynchronizationController SyncController { get; } = new SynchronizationController();

        public override OrdersTableController Controller { get; } = new OrdersTableController();

        protected override ICompactFolder<Order> CurrentFolder => Selection.CurrentFolder;

        /// <summary>
        /// The default folders followed by the order views chosen in the settings.
        /// </summary>
        public ObservableCollection<CompactOrderFolder> Folders => FoldersController.Folders;

        /// <summary>
        /// Maps the grid's selected rows to the selection's UI indexes and back.
        /// </summary>
        public ListItemConverter RowToIndexConverter { get; }

        public bool HasAnySelection => Selection.Count > 0;

        public string SelectionFolderName => Selection.CurrentFolder?.Title;

        private void Selection_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(SelectionController.CurrentFolder))
            {
                return;
            }

            var folder = Selection.CurrentFolder;
            // The rows go to zero before they are set to the new folder's count. This keeps no row
            // of the previous folder, even when both folders hold the same number of orders.
            RefuseRowLoading();
            ResetRows(0, null);
            ResetRows(folder?.UIItemsCount ?? 0, null);

            // A null folder gives zero rows and no size request. A folder is asked for its size
            // only while it is uninitialized or out of date.
            if (folder != null && !(folder.IsInitialized && folder.IsUpToDate()))
            {
                RefreshFolderSizesAsync(folder);
            }

            // These properties are all read from Selection.CurrentFolder, so each one is raised
            // after a folder switch.
            OnPropertyChanged(nameof(SearchText));
            OnPropertyChanged(nameof(SelectionFolderName));
            OnPropertyChanged(nameof(HasAnySelection));
            CurrentFolderChanged?.Invoke(this, new FolderEventArgs(folder));
        }

        private void FoldersController_UIOrdersCountChanged(OrderFoldersController sender, CompactOrderFolder folder, FolderUIItemsCountChangedEventArgs args)
        {
            // Count changes of folders other than the shown one are ignored, because only the
            // shown folder has rows in the grid.
            if (!ReferenceEquals(folder, Selection.CurrentFolder))
            {
                return;
            }

            ResetRows(args.ItemsCount, RefuseRowLoading);
        }

        /// <summary>
        /// Asks ReadyCloud for the sizes of the given folders that are unknown or out of date.
        /// </summary>
        public Task RefreshFolderSizesAsync(params CompactOrderFolder[] folders)
        {
            // Every exception is caught and logged inside the task, so the returned task does not
            // fault. The constructor's handlers and Init start it without awaiting.
            return Task.Run(async () =>
            {
                try
                {
                    await Controller.LoadActualFolderSizesAsync(folders.ToList(), ReadyCloudApi.MaximumRetries, null);
                }
                catch (Exception ex)
                {
                    ex.Log("Failed to refresh folder sizes.");
                }
            });
        }

        private void ShowOrderView(OrderViewFolder view)
        {
            // The Contains check stops a view from being added twice when it raises both ViewAdded
            // and a visibility change. Removing a view that is not listed leaves the collection
            // unchanged.
            if (view.ShouldShow && !Folders.Contains(view))
            {
                Folders.Add(view);
            }
            else if (!view.ShouldShow)
            {
                Folders.Remove(view);
            }
        }

        /// <summary>
        /// The orders are dropped from every folder, as after they were deleted.
        /// </summary>
        public void ForceRemoveRange(List<long> ids)
        {
            if (ids == null || ids.Count == 0)
            {
                return;
            }

            foreach (var folder in Folders.ToList())
            {
                // Ids that a folder does not hold give no index and are skipped. For example, ids
                // 5 and 9, with only 9 at content index 3, remove index 3 alone.
                var indexes = ids.Select(folder.GetContentIndex).Where(index => index.HasValue).Select(index => index.Value).ToList();
                folder.RemoveRange(indexes);
            }
        }

        public ForEachOrderBuilder CreateForEachOrderBuilder(CompactOrderFolder folder)
        {
            return new ForEachOrderBuilder(Controller, SyncController, folder);
        }

        public DownloadAllOrdersBuilder CreateDownloadAllOrdersBuilder(CompactOrderFolder folder)
        {
            return new DownloadAllOrdersBuilder(Controller, SyncController, folder);
        }

        /// <summary>
        /// Runs over the ids of the selected rows of the current folder.
        /// </summary>
        public ForEachBuilder<CompactFolderItem, long> CreateForEachSelectedItemBuilder()
        {
            // The UI indexes are copied at call time, so selecting other rows later does not
            // change which items the builder visits.
            return new ForEachItemBuilder(Controller, SyncController, Selection.CurrentFolder)
                .UseUiIndexes(Selection.UIIndexes.ToList());
        }

        public void StartOrdersSynchronizer()
        {
            SyncController.StartSynchronizer();
        }

        public void StopOrdersSynchronizer()
        {
            SyncController.StopSynchronizer();
        }

        /// <summary>
        /// Loads the selected orders that are not loaded yet, at most limit of them, so the
        /// inspector can show them.
        /// </summary>
        public async Task LoadSelectedOrdersAsync(int? limit, CancellationTokenSource cancelToken)
        {
            var folder = Selection.CurrentFolder;
            if (folder == null || Selection.Count == 0)
            {
                return;
            }

            // A null limit takes every selected index. A limit of 20 with 100 selected rows takes
            // the first 20 indexes in the order UIIndexes yields them.
            var uiIndexes = Selection.UIIndexes.ToRestrictedList(indexes => indexes.Take(limit ?? int.MaxValue));
            // The inspector's loading strip counts the loaded orders. Its Cancel stops the reload
            // as a newer selection does, and the inspector then shows the orders loaded so far.
            var loadingInfo = MainWindow.Instance.InspectorViewModel.OrdersLoadingInfo;
            var showTokenSource = await loadingInfo.LockAsync();
            try
            {
                loadingInfo.Reset(uiIndexes.Count);
                loadingInfo.ShowProgressWithDelay(showTokenSource);
                // A null cancelToken falls back to CancellationToken.None, so only the strip's
                // token source can stop the run. The using block disposes the linked source when
                // the run ends.
                using (var reloadTokenSource = CancellationTokenSource.CreateLinkedTokenSource(
                           cancelToken?.Token ?? CancellationToken.None, showTokenSource.Token))
                {
                    await CreateForEachOrderBuilder(folder)
                        .UseUiIndexes(uiIndexes)
                        .SetAction((index, order, cancelSource) => loadingInfo.Increase())
                        .SetCancellationTokenSource(reloadTokenSource)
                        .Run();
                }
            }
            finally
            {
                // Cancelled once the reload ends, so the delayed show no longer opens the strip.
                showTokenSource.Cancel();
                // Hide and Unlock sit in the finally block, so a failed or cancelled reload still
                // frees the strip for the next call.
                loadingInfo.Hide();
                loadingInfo.Unlock();
            }
        }

        #endregion

        #region Search and date range

        /// <summary>
        /// The search text of the current folder; setting it reloads the folder.
        /// </summary>
        public string SearchText
        {
            get => Selection.CurrentFolder?.Q;
            set
            {
                var folder = Selection.CurrentFolder;
                // With no current folder the text is dropped and no change is raised.
                if (folder == null)
                {
                    return;
                }

                folder.Q = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<DateRangeTypeItem> DateRangeTypes { get; }

        public CustomDateRangeTypeItem CustomDateRange { get; } = new CustomDateRangeTypeItem();

        /// <summary>
        /// Null when the folders are not limited by date.
        /// </summary>
        public DateRangeTypeItem SelectedDateRange
        {
            get => _selectedDateRange;
            set
            {
                // Assigning the item that is already selected does nothing, so the range is not
                // applied to the folders again.
                if (Equals(_selectedDateRange, value)) return;
                _selectedDateRange = value;
                // The range is applied before the notifications, so any handler of these changes
                // already sees the folders filtered.
                ApplyDateRange();
                OnPropertyChanged(nameof(DateRangeType));
                OnPropertyChanged(nameof(IsDateRangeUsed));
                OnPropertyChanged(nameof(DateRangeDisplayName));
                OnPropertyChanged();
            }
        }

        public DateRangeType? DateRangeType => SelectedDateRange?.Type;

        public bool IsDateRangeUsed => SelectedDateRange != null;

        public string DateRangeDisplayName => SelectedDateRange?.DisplayName;

        public ICommand ClearDateRangeCommand { get; }

        public void ClearDateRange()
        {
            SelectedDateRange = null;
        }

        /// <summary>
        /// Selects the preset range of the given type, or the custom range.
        /// </summary>
        public void SelectDateRange(DateRangeType type)
        {
            // A type with no matching item yields null, which clears the range just like
            // ClearDateRange.
            SelectedDateRange = DateRangeTypes.FirstOrDefault(item => item.Type == type);
        }

        private void ApplyDateRange()
        {
            if (SelectedDateRange == null)
            {
                // Clearing skips folders whose CustomContent is set, so those keep their own
                // range. A set range instead goes through FoldersController, which is given the
                // custom start and end even for a preset type.
                foreach (var folder in Folders.Where(folder => !folder.CustomContent).ToList())
                {
                    folder.ApplyDateRange(null, null);
                }
                return;
            }

            FoldersController.SetDateRange(SelectedDateRange.Type, CustomDateRange.DateRangeStart, CustomDateRange.DateRangeEnd);
        }

        private void CustomDateRange_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A new display name only updates the label. Any other change to the custom range is
            // applied to the folders, but only while the custom range is the selected one. Editing
            // its start while a preset is selected applies nothing.
            if (e.PropertyName == nameof(CustomDateRangeTypeItem.DisplayName))
            {
                OnPropertyChanged(nameof(DateRangeDisplayName));
                return;
            }

            if (ReferenceEquals(SelectedDateRange, CustomDateRange))
            {
                ApplyDateRange();
            }
        }

        #endregion

        #region Online state and live refreshing

        public bool IsOnline
        {
            get => _isOnline;
            set
            {
                if (_isOnline == value) return;
                _isOnline = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Syncing during a synchronization run, Synced online between runs, Disconnected offline.
        /// </summary>
        public SyncButtonViewModel SyncButton { get; } = new SyncButtonViewModel();

        [CallbackTarget]
        public void WebSocketServiceStateChangedEventHandler(Notification notification)
        {
            try
            {
                // The payload is a Java Boolean; a missing one counts as offline.
                var isOnline = ((java.lang.Boolean)notification.getObject())?.booleanValue() ?? false;
                // IsOnline and the sync button are bound, so the new state is handed to the UI
                // context captured at construction rather than set on the notification's thread.
                _uiContext.SendIfContextExists(x =>
                {
                    IsOnline = isOnline;
                    SyncButton.ChangeState(isOnline ? Sync.Ed : Sync.Error);
                });
            }
            catch (Exception e)
            {
                e.Log();
            }
        }

        private void Settings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Settings7.PreventViewFormRefreshing))
            {
                RaiseAutomaticViewFormRefreshingChanged();
            }
        }

        /// <summary>
        /// Tells the window whether orders changed on ReadyCloud may replace the ones shown.
        /// </summary>
        public void RaiseAutomaticViewFormRefreshingChanged()
        {
            // Each call raises exactly one of the two events, chosen from the current setting
            // value.
            if (Settings7.Instance.PreventViewFormRefreshing)
            {
                AutomaticViewFormRefreshingDisabled?.Invoke(this);
            }
            else
            {
                AutomaticViewFormRefreshingEnabled?.Invoke(this);
            }
        }

        /// <summary>
        /// Downloads the buffered orders again, so the changes made on ReadyCloud while refreshing
        /// was paused reach them. started gets the number of orders, applied is called after each.
        /// </summary>
        public void HandleUpdatedEvents(CancellationToken cancelToken, Action<int> started, Action applied)
        {
            // The buffered orders are copied once, so started gets their count before any
            // download. For three orders, started(3) is called and then applied once after each
            // order, including orders whose download failed.
            var orders = OrderBuffer.Instance.GetBufferedOrders().ToList();
            started?.Invoke(orders.Count);

            foreach (var order in orders)
            {
                // Cancellation is checked before each order. After a cancel, applied is not called
                // for the remaining orders.
                if (cancelToken.IsCancellationRequested)
                {
                    return;
                }

                try
                {
                    // Wait blocks the calling thread for each download in turn. A failure arrives
                    // wrapped in an AggregateException, which the catch below logs before moving
                    // to the next order.
                    OrderController.Instance.GetAsync(order.ReadyCloudId, ReadyCloudApi.MaximumRetries, null).Wait();
                }
                catch (Exception ex)
                {
                    ex.Log($"Failed to refresh order {order.OrderNumber}.");
                }

                applied?.Invoke();
            }
        }

        /// <summary>
        /// Refreshes the sizes of the folders once a minute while started.
        /// </summary>
        public void StartFolderSizesRefreshing()
        {
            _folderSizesTimer.Start();
        }

        public void StopFolderSizesRefreshing()
        {
            _folderSizesTimer.Stop();
        }

        #endregion

        #region Void

        public OrderVoidController VoidController { get; } = new OrderVoidController();

        /// <summary>
        /// Voids the selected orders one after another until done or cancelled.
        /// </summary>
        public async Task VoidAllSelectedOrdersAsync(CancellationTokenSource cancelToken, bool force)
        {
            // The completed event is raised in the finally block, so it follows every started
            // event, even when a void throws or the run is cancelled.
            VoidController.RaiseVoidsStartedEvent();
            try
            {
                await CreateForEachOrderBuilder(Selection.CurrentFolder)
                    .UseUiIndexes(Selection.UIIndexes.ToList())
                    .Throttle(1)
                    .SetAction((index, order, cancelSource) => VoidController.PerformOrderVoiding(order, force))
                    .SetCancellationTokenSource(cancelToken)
                    .Run();
            }
            finally
            {
                VoidController.RaiseVoidsCompletedEvent();
            }
        }

        #endregion

        #region Progress panel

        /// <summary>
        /// What the progress panel under the grid shows.
        /// </summary>
        public ProgressPanelStatusEntry ProgressStatus
        {
            get => _progressStatus;
            set
            {
                // There is no equality check, so every assignment raises the change, even the same
                // entry again.
                _progressStatus = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region Reports

        public PrintWorker PrintWorker { get; } = new PrintWorker(com.nortetor.cordage.config.PreferencesProvider.getPreferences());

        public InspectorMode InspectorMode
        {
            get => _inspectorMode;
            set
            {
                if (_inspectorMode == value) return;
                _inspectorMode = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region Products

        public ObservableCollection<ProductFolderViewModel> ProductTypes { get; }

        public ProductFolderViewModel AllProductsFolder => ProductTypes[0];

        public ProductFolderViewModel RecentProductsFolder => ProductTypes[1];

        public ProductFolderViewModel SelectedProductFolder
        {
            get => _selectedProductFolder;
            set
            {
                if (Equals(_selectedProductFolder, value)) return;
                _selectedProductFolder = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Shows the products table instead of the orders, with the inspector on products.
        /// </summary>
        public bool EnableProductTable
        {
            get => _enableProductTable;
            set
            {
                if (_enableProductTable == value) return;
                _enableProductTable = value;
                // Turning the product table on sets the inspector to Product, and turning it off
                // sets it to Custom. InspectorMode raises its own change.
                InspectorMode = value ? InspectorMode.Product : InspectorMode.Custom;
                OnPropertyChanged();
            }
        }

        public ProgressIndicationViewModel ImportProductsProgress { get; } =
            new ProgressIndicationViewModel("Products", "Importing products from orders ...");

        /// <summary>
        /// Adds to the products every part number of the current folder's orders that no product
        /// has yet.
        /// </summary>
        public async Task ImportProductsFromOrdersAsync(CancellationTokenSource cancelToken)
        {
            var folder = Selection.CurrentFolder;
            if (folder == null)
            {
                return;
            }

            // The known products are read once, before any order is visited. Duplicates found
            // during the run are caught by importedProducts instead.
            var knownProducts = AllProductsFolder.SkuToProductDictionary();
            var importedProducts = new ConcurrentDictionary<string, Product>();
            var savedCount = 0;

            // A folder whose size is already known raises no size change, so its count is set here.
            ImportProductsProgress.Reset(folder.ItemsCount ?? 0);
            await CreateForEachOrderBuilder(folder)
                .SetFolderSizeChangedAction(count => ImportProductsProgress.Reset(count))
                .SetActionAsync(async (index, order, cancelSource) =>
                {
                    foreach (var product in ProductController.GetProductsFromOrder(order))
                    {
                        // TryAdd on the concurrent dictionary lets only the first order that
                        // reaches a part number save it. If two orders both hold an unknown "X",
                        // the first saves it and the second skips it. A part number whose save
                        // returns null stays claimed, so it is not tried again in this run.
                        if (knownProducts.ContainsKey(product.PartNumber) || !importedProducts.TryAdd(product.PartNumber, product))
                        {
                            continue;
                        }

                        var savedProduct = await ProductController.Instance.SaveAsync(product, cancelSource);
                        if (savedProduct == null)
                        {
                            continue;
                        }

                        // Interlocked keeps the count right when the builder runs order actions at
                        // the same time.
                        Interlocked.Increment(ref savedCount);
                        _uiContext.SendIfContextExists(x =>
                        {
                            AllProductsFolder.Add(new ProductViewModel(savedProduct));
                            RecentProductsFolder.Add(new ProductViewModel(savedProduct));
                        });
                    }

                    // Progress moves once per order, however many products that order adds.
                    ImportProductsProgress.Increase();
                })
                .SetCancellationTokenSource(cancelToken)
                .Run();

            // The count covers only products whose save returned a product, not those skipped or
            // failed.
            MainWindow.AddLogWithDispatcher($"{savedCount} product(s) were imported from the orders of {folder.Title}.", SeverityLevel.Warn);
        }

        #endregion

        #region Packagings

        public PackagingsTableController PackagingsController { get; } = new PackagingsTableController();

        public PackagingsFolderViewModel PackagingsFolder { get; } = new PackagingsFolderViewModel();

        /// <summary>
        /// Names of the packagings loaded, offered wherever a packaging is chosen.
        /// </summary>
        public ObservableCollection<string> PackagingNames { get; } = new ObservableCollection<string>();

        public Task StartDownloadFirst100Packagings(bool fullContent)
        {
            // TaskScheduler.FromCurrentSynchronizationContext throws when the calling thread has
            // no context, so this must be called from the UI thread. The continuation runs even
            // when the download faults.
            return PackagingsController.StartDownloadFirst100Rows(PackagingsFolder, fullContent, null)
                .ContinueWith(t => RefreshPackagingNames(), TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void RefreshPackagingNames()
        {
            // Ids missing from PackagingBuffer and blank names are skipped. Distinct shows a name
            // shared by two packagings once.
            var names = PackagingsFolder.GetLoadedContent()
                .Select(item => PackagingBuffer.Instance.GetPackagingById(item.Id)?.Name?.ToString())
                .Where(name => !string.IsNullOrWhiteSpace(name))
                .Distinct()
                .ToList();

            // The list is rebuilt from the loaded content each time, not merged with earlier
            // names.
            PackagingNames.Clear();
            names.ForEach(PackagingNames.Add);
        }

        #endregion

        #region Automation

        public AutoImportWorker AutoImportWorker { get; } = new AutoImportWorker();

        public bool IsDeveloperMenuEnabled => Settings7.IsDeveloperMenuEnabled;

        public bool IsAutomationRecipesMenuEnabled => Settings7.IsAutomationRecipesMenuEnabled;

        /// <summary>
        /// Names of the automation recipes, one menu item each.
        /// </summary>
        public ObservableCollection<string> RecipeNames { get; } = new ObservableCollection<string>();

        public void ReloadRecipeNames()
        {
            RecipeNames.Clear();
            foreach (var recipe in AutomationRecipeManager.getInstance().getRecipes().ToNativeList<Recipe>())
            {
                RecipeNames.Add(recipe.getName());
            }
        }

        /// <summary>
        /// Runs the named recipe on the order; an unknown name does nothing.
        /// </summary>
        public void ApplyAutomationRecipe(Order order, string recipeName)
        {
            var recipe = AutomationRecipeManager.getInstance().getRecipeByName(recipeName);
            // An unknown recipe name or an order with no CordageOrder returns silently, as does a
            // missing scripting service on the line below.
            if (recipe == null || order?.CordageOrder == null)
            {
                return;
            }

            PythonServiceProvider.getInstance().getService()?.perform(recipe, order.CordageOrder);
        }

        #endregion

        #region Insurance

        /// <summary>
        /// Marks every box of the order to be insured with InsureShield and saves the order.
        /// </summary>
        public async Task RequestOrderInsuranceAsync(long id)
        {
            // The buffered order is used first, and ReadyCloud is asked only when the buffer does
            // not hold the id.
            var order = OrderBuffer.Instance.GetOrderById(id)
                        ?? await OrderController.Instance.GetAsync(id, ReadyCloudApi.MaximumRetries, null);
            if (order == null)
            {
                MainWindow.AddErrorLog($"Order {id} was not found.");
                return;
            }

            foreach (var box in order.BoxItems)
            {
                box.InsuranceType = com.nortetor.cordage.insurance.InsuranceType.INSURESHIELD.getValue();
            }

            // The update is requested and logged even when the order has no boxes, in which case
            // nothing was marked.
            OrderBuffer.Instance.RequestUpdate(order);
            MainWindow.AddLog($"InsureShield insurance requested for order {order.OrderNumber}.", SeverityLevel.Warn);
        }

        #endregion

        /// <summary>
        /// Back to a state with no order loaded, as before the first sign-in.
        /// </summary>
        public void Reset()
        {
            RefuseRowLoading();
            ResetRows(0, null);
            // The views are copied before removal because Remove changes Views. Each removal
            // raises ViewRemoved, whose handler also takes the view out of Folders.
            OrderViews.Views.ToList().ForEach(OrderViews.Remove);
            FoldersController.Reset();
            // Making the inbox current runs Selection_PropertyChanged when the folder changes,
            // which sizes the rows to the inbox.
            Selection.CurrentFolder = FoldersController.Inbox;
            // Setting null applies an empty range to every folder without CustomContent.
            SelectedDateRange = null;
            SelectedProductFolder = null;
            foreach (var productFolder in ProductTypes)
            {
                productFolder.Clear();
            }
            PackagingsFolder.Reset();
            PackagingNames.Clear();
        }

        /// <summary>
        /// Starts loading what the window shows: the inbox, the folder sizes, the order views,
        /// the packagings and the products.
        /// </summary>
        public void Init()
        {
            Selection.CurrentFolder = FoldersController.Inbox;
            // The folder-size and packaging tasks are started without awaiting. The packaging call
            // needs the UI thread's context for its continuation.
            RefreshFolderSizesAsync(Folders.ToArray());
            OrderViews.StartDownloadAllViews();
            StartDownloadFirst100Packagings(false);
            ProductController.Instance.DownloadAllProductsAndStartSync();
        }
    }
}
