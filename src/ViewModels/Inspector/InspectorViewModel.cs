/*
 * Backs the order inspector: it turns the grid selection into the Orders collection, builds
 * per-box rows and a carrier options panel from those orders, keeps the genie's issue list
 * current, and searches the inspector's expanders. Selection changes and order edits arrive
 * through event handlers, which raise the derived flags and push requests into two throttled
 * subjects. The selection subject ends in ApplySelection, which replaces Orders, and that
 * replacement rebuilds the box rows and queues a genie run. Each registered section shares Orders
 * and Genie.RootIssues and reports its edits through NewValueApplying and NewValueApplied, which
 * drive IsBusy through a shared counter. Box rebuilds and genie runs are sent to the
 * synchronization context captured when the instance is created, so they reach the UI thread only
 * if the instance is created there.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

using GongSolutions.Wpf.DragDrop;

using ReadyShipper.Commands;
using ReadyShipper.Controllers;
using ReadyShipper.Cordage;
using ReadyShipper.Enumerators;
using ReadyShipper.Events;
using ReadyShipper.Model;
using ReadyShipper.Model.Buffers;
using ReadyShipper.Model.Folders;
using ReadyShipper.Utils;
using ReadyShipper.Utils.Collections;
using ReadyShipper.Utils.UI;
using ReadyShipper.UserControls.Inspector.Asendia;
using ReadyShipper.UserControls.Inspector.CustomControls;
using ReadyShipper.UserControls.Inspector.Dhl;
using ReadyShipper.UserControls.Inspector.EasyPost;
using ReadyShipper.UserControls.Inspector.Endicia;
using ReadyShipper.UserControls.Inspector.Fedex;
using ReadyShipper.UserControls.Inspector.MailInnovations;
using ReadyShipper.UserControls.Inspector.PitneyBowes;
using ReadyShipper.UserControls.Inspector.Stamps;
using ReadyShipper.UserControls.Inspector.UPS;
using ReadyShipper.UserControls.Inspector.USPS;
using ReadyShipper.ViewModels.Inspector.Sections;
using ReadyShipper.ViewModels.Inspector.Sections.Events;
using ReadyShipper.ViewModels.Reports;
using ReadyShipper.Utils.PropertyNotifiers;

using com.nortetor.cordage.easypost;
using com.nortetor.cordage.legacyupsonline;
using com.nortetor.cordage.notificationcenter;
using com.nortetor.orders;
using com.nortetor.cordage.util;

using java.util;

using ExceptionExtensions = ReadyShipper.ExceptionExtensions;

namespace ReadyShipper.ViewModels.Inspector
{
    public class InspectorViewModel : PropertyNotifier
    {
        /// <summary>
        /// Cap on how many selected grid rows ApplySelection turns into orders; IsSelectionLimited
        /// compares the selection size against it.
        /// </summary>
        public const byte DEFAULT_LIMIT = 200;
        /// <summary>
        /// Order count at or above which IsBatchUpdatingLimited turns true; ApplySelection also
        /// passes it to DirtyOrdersReloadingRequested when the selection is not limited.
        /// </summary>
        public const byte DEFAULT_BATCH_UPDATING_LIMIT = 200;
        /// <summary>
        /// Order count above which IsRatesFetchingLimited turns true, e.g. 21 loaded orders with a
        /// selection present.
        /// </summary>
        public const byte DEFAULT_RATES_FETCHING_LIMIT = 20;

        /// <summary>
        /// Throttled at 100 ms in the constructor; each OnNext only asks for a selection pass, so
        /// the byte value carries nothing.
        /// </summary>
        private readonly ISubject<byte, byte> _selectionSubject;
        /// <summary>
        /// Set for the span of one PerformSelectionRefreshing pass; a caller that finds it set
        /// cancels the running pass and re-queues instead of overlapping it.
        /// </summary>
        private bool _isSelectionRefreshing;
        /// <summary>
        /// Token of the pass in progress, replaced at the start of each pass and cancelled when a
        /// newer request arrives while that pass is still working.
        /// </summary>
        private CancellationTokenSource _selectionCancelToken;
        private SelectionController _selection;
        private readonly object _selectionLocker = new object();
        /// <summary>
        /// Captured when the instance is created, so it is the UI context only if construction
        /// happens on the UI thread; box rebuilds and genie runs are sent through it.
        /// </summary>
        private readonly SynchronizationContext _uiContext = SynchronizationContext.Current;
        /// <summary>
        /// Number of section edits between NewValueApplying and NewValueApplied; it is changed with
        /// Interlocked so concurrent increments and decrements are not lost, and IsBusy is true
        /// while it is above zero.
        /// </summary>
        private volatile int _busyRequestCount;
        /// <summary>
        /// These two panels have no public property and are reachable only through
        /// CurrentOrderOptionsViewModel once OnShipViaNav picks them.
        /// </summary>
        private MailInnovationsOrderOptionsViewModel _mailInnovationsOrderOptionsViewModel;
        private PitneyBowesOrderOptionsViewModel _pitneyBowesOrderOptionsViewModel;
        /// <summary>
        /// Every section built by either RegisterNewOrderSection overload is added here.
        /// </summary>
        private readonly HashSet<InspectorOrderSectionViewModel> _orderSections =
            new HashSet<InspectorOrderSectionViewModel>();

        /// <summary>
        /// Every section works on Orders and flags the genie's issues. Selection and genie
        /// refresh requests go through throttled subjects, so a burst of requests becomes one run
        /// off the calling thread, and a run that re-queues itself never recurses.
        /// </summary>
        public InspectorViewModel()
        {
            _selectionSubject = new Subject<byte>();
            // A burst of selection changes within 100 ms of each other yields a single
            // OnSelectionRefreshRequested call after the burst goes quiet.
            _selectionSubject.Throttle(TimeSpan.FromMilliseconds(100)).Subscribe(OnSelectionRefreshRequested);
            _genieSubject = new Subject<byte>();
            // Genie requests wait longer, 200 ms, since every order property change asks for one.
            _genieSubject.Throttle(TimeSpan.FromMilliseconds(200)).Subscribe(OnGenieRefreshRequested);

            // Listening to its own PropertyChanged lets the Selection, SelectedReport and IsFrozen
            // notices start follow-up work in InspectorViewModel_PropertyChanged.
            PropertyChanged += InspectorViewModel_PropertyChanged;
            Orders.CollectionChanged += Orders_CollectionChanged;
            Orders.ItemPropertyChanged += Orders_ItemPropertyChanged;
            BoxDetails.CollectionChanged += BoxDetails_CollectionChanged;
            BoxDetails.ItemPropertyChanged += BoxDetails_ItemPropertyChanged;
            ProductsSelected.CollectionChanged += ProductSelected_CollectionChanged;
            OrdersLoadingInfo.PropertyChanged += OrdersLoadingInfo_PropertyChanged;

            // Each section is built over the shared Orders collection and Genie.RootIssues;
            // property and field initializers have already run, so both exist at this point.
            ShippingDetails = RegisterNewOrderSection<ShippingDetailViewModel>();
            OrderDetails = RegisterNewOrderSection<OrderDetailsViewModel>();
            OrderCharges = RegisterNewOrderSection<OrderChargesViewModel>();
            CustomValues = RegisterNewOrderSection<CustomValuesViewModel>();
            Messages = RegisterNewOrderSection<MessagesViewModel>();
            // Four address sections are added in this order; ShipToAddress, BillToAddress and
            // ShipFromAddress find theirs by AddressType, not by position.
            Addresses.Add(RegisterNewOrderSection<AddressesViewModel>(AddressType.ShipTo));
            Addresses.Add(RegisterNewOrderSection<AddressesViewModel>(AddressType.BillTo));
            Addresses.Add(RegisterNewOrderSection<AddressesViewModel>(AddressType.ShipFrom));
            Addresses.Add(RegisterNewOrderSection<AddressesViewModel>(AddressType.AlternateShipFrom));
            // ProductDetails is created directly, so it gets neither Orders nor the busy notices
            // that registered sections raise.
            ProductDetails = new ProductDetailsViewModel();

            // One options panel per carrier; OnShipViaNav and OnShipTypeNav choose which one
            // CurrentOrderOptionsViewModel shows.
            EndiciaOrderOptions = RegisterNewOrderSection<EndiciaOrderOptionsViewModel>();
            StampsOrderOptions = RegisterNewOrderSection<StampsOrderOptionsViewModel>();
            UpsOrderOptions = RegisterNewOrderSection<UpsOrderOptionsViewModel>();
            UpsSurePostOrderOptions = RegisterNewOrderSection<UpsSurePostOrderOptionsViewModel>();
            FedExOrderOptions = RegisterNewOrderSection<FedexOrderOptionsViewModel>();
            EasyPostOrderOptions = RegisterNewOrderSection<EasyPostOrderOptionsViewModel>();
            AsendiaOrderOptions = RegisterNewOrderSection<AsendiaOrderOptionsViewModel>();
            UspsOrderOptions = RegisterNewOrderSection<UspsOrderOptionsViewModel>();
            DhlOrderOptions = RegisterNewOrderSection<DhlOrderOptionsViewModel>();
            _mailInnovationsOrderOptionsViewModel = RegisterNewOrderSection<MailInnovationsOrderOptionsViewModel>();
            _pitneyBowesOrderOptionsViewModel = RegisterNewOrderSection<PitneyBowesOrderOptionsViewModel>();

            // The carrier panels follow the ship via and ship type as they are chosen.
            ShipViaNavCommand = new RelayCommand<string>(OnShipViaNav);
            ShipTypeNavCommand = new RelayCommand<string>(OnShipTypeNav);
            // Listening to ShippingDetails means a ship via or ship type changed in the shipping
            // section switches the panel at once, without waiting for an Orders change.
            ShippingDetails.PropertyChanged += ShippingDetails_PropertyChanged;

            // Its DragDropOperationFinished is re-raised as SequenceChanged.
            DragAndDropHandler = new InspectorDragAndDropHandler();
            DragAndDropHandler.DragDropOperationFinished += DragAndDropHandler_DragDropOperationFinished;

            // The program starts online; the web socket service's state notices, which the main
            // window passes to WebSocketServiceStateChangedEventHandler, switch it.
            IsOnline = true;
        }

        /// <summary>
        /// Routes only ShipVia and ShipType changes; other shipping properties are ignored here.
        /// </summary>
        private void ShippingDetails_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ShippingDetailViewModel.ShipVia))
                OnShipViaNav(ShippingDetails.ShipVia);
            else if (e.PropertyName == nameof(ShippingDetailViewModel.ShipType))
                OnShipTypeNav(ShippingDetails.ShipType);
        }

        /// <summary>
        /// Its CollectionChanged refreshes ProductsSelectedCount and IsProductFrozen.
        /// </summary>
        public BulkObservableCollection<Product> ProductsSelected { get; } =
            new BulkObservableCollection<Product>();

        /// <summary>
        /// The setter raises every count and limit flag that reads the controller, and its
        /// Selection notice makes InspectorViewModel_PropertyChanged subscribe to the controller's
        /// Changed event.
        /// </summary>
        public SelectionController Selection
        {
            get { return _selection; }
            set
            {
                if (Equals(_selection, value)) return;
                _selection = value;
                OnPropertyChanged(nameof(PotentialSelectedCount));
                OnPropertyChanged(nameof(IsSelectionLimited));
                OnPropertyChanged(nameof(IsBatchUpdatingLimited));
                OnPropertyChanged(nameof(IsRatesFetchingLimited));
                OnPropertyChanged(nameof(SelectedCount));
                OnPropertyChanged(nameof(Selection));
            }
        }

        private bool _isLimited;

        /// <summary>
        /// Marks that the selection is being cut to DEFAULT_LIMIT; PerformSelectionRefreshing sets
        /// it before each pass, and ApplySelection clears it for small folders or sets it when
        /// selected rows could not be turned into orders.
        /// </summary>
        public bool IsLimited
        {
            get { return _isLimited; }
            set
            {
                if (_isLimited == value) return;
                _isLimited = value;
                OnPropertyChanged(nameof(IsSelectionLimited));
                OnPropertyChanged(nameof(IsLimited));
            }
        }

        /// <summary>
        /// Orders currently shown; ApplySelection replaces its contents as a whole, and both its
        /// collection changes and its items' property changes are watched.
        /// </summary>
        public virtual BulkObservableCollection<Order> Orders { get; } =
            new BulkObservableCollection<Order>();

        /// <summary>
        /// Size of the grid selection, which can exceed Orders.Count when rows are skipped or cut
        /// off.
        /// </summary>
        public int PotentialSelectedCount => Selection?.Count ?? 0;

        /// <summary>
        /// True only while limiting is on and more than DEFAULT_LIMIT rows are selected, e.g. 250
        /// selected rows with IsLimited set.
        /// </summary>
        public bool IsSelectionLimited => IsLimited && Selection != null && DEFAULT_LIMIT < Selection.Count;

        /// <summary>
        /// True once 200 or more orders are loaded and a selection exists; with 199 orders it stays
        /// false.
        /// </summary>
        public bool IsBatchUpdatingLimited => Selection != null && !(DEFAULT_BATCH_UPDATING_LIMIT > Orders.Count);
        public int BatchUpdatingLimit => DEFAULT_BATCH_UPDATING_LIMIT;

        /// <summary>
        /// Compares loaded orders, not selected rows: 25 orders gives true, 20 gives false.
        /// </summary>
        public bool IsRatesFetchingLimited => Selection != null && DEFAULT_RATES_FETCHING_LIMIT < Orders.Count;
        public int RatesFetchingLimit => DEFAULT_RATES_FETCHING_LIMIT;

        /// <summary>
        /// Its IsActive flag feeds IsEditable and IsTagsEditable through
        /// OrdersLoadingInfo_PropertyChanged.
        /// </summary>
        public OrdersLoadingInformation OrdersLoadingInfo { get; } =
            new OrdersLoadingInformation();

        /// <summary>
        /// Handlers receive the row cap for this pass and the pass's token and return a task that
        /// ApplySelection awaits before it reads folder content.
        /// </summary>
        public delegate Task DirtyOrdersReloadingRequestedEventHandler(
            int? limit, CancellationTokenSource cancelToken
        );

        public event DirtyOrdersReloadingRequestedEventHandler DirtyOrdersReloadingRequested;

        /// <summary>
        /// Rebuilds Orders from the current folder selection. It lets listeners reload dirty
        /// orders, reads at most the first DEFAULT_LIMIT selected rows, keeps rows that are empty
        /// or unlocked and matched, and looks each clean row up in OrderBuffer. Empty, dirty and
        /// unfound rows are dropped, and any drop while unlimited switches IsLimited on. If the
        /// result equals the current Orders nothing is raised; otherwise Orders is replaced. A
        /// cancelled token stops the method at either check without touching Orders.
        /// </summary>
        public async Task ApplySelection(CancellationTokenSource cancelToken)
        {
            // With no selection controller there is nothing to apply, and Orders keeps its
            // contents.
            if (Selection == null) return;
            // A folder holding no more than 200 items cannot overflow the cap, so limiting is
            // turned off for this pass.
            if (DEFAULT_LIMIT >= Selection.CurrentFolder.ItemsCount) IsLimited = false;

            var batchLimit = IsLimited ? DEFAULT_LIMIT : DEFAULT_BATCH_UPDATING_LIMIT;
            // With no subscriber the null-conditional yields null and a completed task is awaited
            // instead.
            await(DirtyOrdersReloadingRequested?.Invoke(batchLimit, cancelToken) ?? Task.CompletedTask);
            // Checked after the reload, since a newer request may have cancelled this pass while
            // it waited.
            if (cancelToken?.IsCancellationRequested ?? false) return;

            var folder = Selection.CurrentFolder;
            // UI indexes are cut to the first DEFAULT_LIMIT before being mapped to content
            // indexes, so at most 200 rows are read even when more are selected.
            var selectedItems = folder.GetContent(
                    Selection.UIIndexes.ToRestrictedList(
                        c => c.Take(DEFAULT_LIMIT)
                    ).Select(uiIndex => folder.GetContentIndexByUIIndex(uiIndex)).ToList()
                ).Where(
                    p => p == null || (p.IsLocked == false && (p.IsMatched ?? false))
                );

            if (IsLimited) selectedItems = selectedItems.Take(DEFAULT_LIMIT);

            var localOrders = selectedItems.Select(
                    item => {
                        // Empty and dirty rows map to null, which marks them as unavailable for
                        // the check below.
                        if (item == null || item.IsDirty) return null;
                        return OrderBuffer.Instance.GetOrderById(item.Id);
                    }
                )
                .ToList();

            // A missing order while unlimited means the inspector is not showing the whole
            // selection, so the limited state is raised for the view.
            if (!IsLimited && localOrders.Any(p => p == null)) {
                IsLimited = true;
            }
            // Nulls are removed only after the check above has seen them.
            localOrders = localOrders.Where(p => p != null).ToList();

            // Count plus set difference both ways: the same orders in another sequence count as
            // unchanged, and the early return avoids a Replace notice and the box and genie
            // rebuild that follows it.
            if (localOrders.Count == Orders.Count &&
                !localOrders.Except(Orders).Any() &&
                !Orders.Except(localOrders).Any()
            ) {
                return;
            }

            // Last cancellation check before the visible change; past it, this pass always
            // replaces Orders.
            if (cancelToken?.IsCancellationRequested ?? false) return;
            // The clear and refill are passed as one action together with the Replace action;
            // Orders.ToList() is evaluated as an argument before the action can run, so it is a
            // snapshot of the old orders.
            Orders.IsolateUpdating(
                list => {
                    list.Clear();
                    list.AddRange(localOrders);
                },
                NotifyCollectionChangedAction.Replace,
                Orders.ToList(),
                localOrders
            );

            // Orders.Count changed, so the limit flags that compare against it are raised again.
            RefreshStates();
        }

        /// <summary>
        /// Removing before adding keeps a controller that is assigned twice from calling
        /// Selection_Changed twice per change.
        /// </summary>
        private void SubscribeSelectionListeners(SelectionController selection)
        {
            if (selection == null) return;
            selection.Changed -= Selection_Changed;
            selection.Changed += Selection_Changed;
        }

        /// <summary>
        /// SelectedCount is raised at once, while loading the matching orders waits for the 100 ms
        /// throttle.
        /// </summary>
        private void Selection_Changed(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged(nameof(SelectedCount));
            RequestSelectionRefreshing();
        }

        /// <summary>
        /// Raises only the three limit flags; their values are recomputed when read.
        /// </summary>
        public void RefreshStates()
        {
            OnPropertyChanged(nameof(IsSelectionLimited));
            OnPropertyChanged(nameof(IsBatchUpdatingLimited));
            OnPropertyChanged(nameof(IsRatesFetchingLimited));
        }

        /// <summary>
        /// Only queues a request; the pass runs once 100 ms pass without another request.
        /// </summary>
        protected void RequestSelectionRefreshing()
        {
            _selectionSubject.OnNext(0);
        }

        /// <summary>
        /// Runs one selection pass at a time. The check outside the lock avoids locking in the busy
        /// case, and the same check inside the lock keeps two callers from both starting. A caller
        /// that finds a pass running cancels it and re-queues, which repeats every 100 ms until the
        /// running pass has finished, so the newest selection is applied last.
        /// </summary>
        protected async Task PerformSelectionRefreshing()
        {
            if (_isSelectionRefreshing) {
                _selectionCancelToken?.Cancel();
                RequestSelectionRefreshing();
                return;
            }

            lock (_selectionLocker) {
                if (_isSelectionRefreshing) {
                    _selectionCancelToken?.Cancel();
                    RequestSelectionRefreshing();
                    return;
                }
                _selectionCancelToken = new CancellationTokenSource();
                _isSelectionRefreshing = true;
            }

            try {
                // Every pass starts limited; ApplySelection lowers it only when the folder holds
                // at most DEFAULT_LIMIT items.
                IsLimited = true;
                await ApplySelection(_selectionCancelToken);
                // Raised after the pass, since the selection size may have changed while the pass
                // ran.
                OnPropertyChanged(nameof(PotentialSelectedCount));
            } finally {
                // Reset in finally, so an exception from ApplySelection does not leave later
                // requests re-queuing without end.
                _isSelectionRefreshing = false;
            }
        }

        /// <summary>
        /// Returns void to match the Subscribe callback; the byte value is ignored.
        /// </summary>
        private async void OnSelectionRefreshRequested(byte p)
        {
            await PerformSelectionRefreshing();
        }

        private void ProductSelected_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged(nameof(ProductsSelectedCount));
            OnPropertyChanged(nameof(IsProductFrozen));
        }

        /// <summary>
        /// Shows the box scroll button when there are 12 or more box rows.
        /// </summary>
        public bool IsBoxScrollButtonEnabled
        {
            get { return BoxDetails.Count > 11; }
        }

        #region ShipVia OrderOptions

        /// <summary>
        /// Public panels for binding; OnShipViaNav assigns one of them to
        /// CurrentOrderOptionsViewModel.
        /// </summary>
        public EndiciaOrderOptionsViewModel EndiciaOrderOptions { get; }

        public StampsOrderOptionsViewModel StampsOrderOptions { get; }

        public UpsOrderOptionsViewModel UpsOrderOptions { get; }

        public UpsSurePostOrderOptionsViewModel UpsSurePostOrderOptions { get; }

        public FedexOrderOptionsViewModel FedExOrderOptions { get; }

        public EasyPostOrderOptionsViewModel EasyPostOrderOptions { get; }

        public AsendiaOrderOptionsViewModel AsendiaOrderOptions { get; }

        public UspsOrderOptionsViewModel UspsOrderOptions { get; }

        public DhlOrderOptionsViewModel DhlOrderOptions { get; }

        #endregion

        #region Mode

        private InspectorMode _mode;

        public InspectorMode Mode
        {
            get { return _mode; }
            set
            {
                if (_mode == value) return;
                _mode = value;
                OnPropertyChanged(nameof(Mode));
            }
        }

        #endregion

        #region ShipViaNavCommand

        private RelayCommand<string> _shipViaNavCommand;

        /// <summary>
        /// Executing it with a ship via name runs OnShipViaNav, just as a ShipVia change in the
        /// shipping section does.
        /// </summary>
        public RelayCommand<string> ShipViaNavCommand
        {
            get { return _shipViaNavCommand; }
            private set
            {
                if (Equals(_shipViaNavCommand, value)) return;
                _shipViaNavCommand = value;
                OnPropertyChanged(nameof(ShipViaNavCommand));
            }
        }

        #endregion

        #region ShipTypeNavCommand

        private RelayCommand<string> _shipTypeNavCommand;

        public RelayCommand<string> ShipTypeNavCommand
        {
            get { return _shipTypeNavCommand; }
            private set
            {
                if (Equals(_shipTypeNavCommand, value)) return;
                _shipTypeNavCommand = value;
                OnPropertyChanged(nameof(ShipTypeNavCommand));
            }
        }

        #endregion

        #region CurrentOrderOptionsViewModel

        private object _CurrentOrderOptionsViewModel;

        /// <summary>
        /// The options panel the view shows; null when the ship via matches no listed carrier and
        /// ShipClass.isEasyPost rejects it.
        /// </summary>
        public object CurrentOrderOptionsViewModel
        {
            get { return _CurrentOrderOptionsViewModel; }
            set
            {
                if (Equals(_CurrentOrderOptionsViewModel, value))
                    return;
                SetField(ref _CurrentOrderOptionsViewModel, value);
                OnPropertyChanged(nameof(CurrentOrderOptionsViewModel));
            }
        }

        #endregion

        #region Nav

        /// <summary>
        /// Chooses the options panel for a ship via name, then passes the name to every box row and
        /// address section. Both UPS names defer to OnShipTypeNav, so the UPS panel depends on the
        /// ship type; both FedEx names share one panel. Any other name goes to ShipClass.isEasyPost
        /// and gets the EasyPost panel or none.
        /// </summary>
        private void OnShipViaNav(string destination)
        {
            switch (destination) {
            case "Endicia":
                CurrentOrderOptionsViewModel = EndiciaOrderOptions;
                break;
            case "Stamps.com":
                CurrentOrderOptionsViewModel = StampsOrderOptions;
                break;
            case "UPS":
            case "UPS OnLine":
                // Reads the ship type from ShippingDetails, since the UPS panel choice depends on
                // it rather than on the ship via alone.
                OnShipTypeNav(ShippingDetails.ShipType);
                break;
            case "Mail Innovations":
                CurrentOrderOptionsViewModel = _mailInnovationsOrderOptionsViewModel;
                break;
            case "FedEx":
            case "FedEx SmartPost":
                CurrentOrderOptionsViewModel = FedExOrderOptions;
                break;
            case "USPS":
                CurrentOrderOptionsViewModel = UspsOrderOptions;
                break;
            case "Pitney Bowes":
                CurrentOrderOptionsViewModel = _pitneyBowesOrderOptionsViewModel;
                break;
            case "Asendia":
                CurrentOrderOptionsViewModel = AsendiaOrderOptions;
                break;
            case "Deutsche Post DHL":
                CurrentOrderOptionsViewModel = DhlOrderOptions;
                break;
            default:
                CurrentOrderOptionsViewModel = ShipClass.isEasyPost(destination)
                                                   ? EasyPostOrderOptions
                                                   : null;
                break;
            }

            // Runs for every ship via, unknown ones included, so box rows and addresses always get
            // the current name.
            foreach (var box in BoxDetails) box.ApplyShipVia(destination);
            foreach (var address in Addresses) address.OnShipViaNav(destination);
        }

        /// <summary>
        /// Acts only while the shipping section's ship via is UPS or UPS OnLine; otherwise the ship
        /// via choice stands. The SurePost ship type gets its own panel and any other UPS type the
        /// general UPS panel.
        /// </summary>
        private void OnShipTypeNav(string destination)
        {
            if (ShippingDetails == null || destination == null) return;
            if (
                ShippingDetails.ShipVia != "UPS" &&
                ShippingDetails.ShipVia != "UPS OnLine"
            ) {
                return;
            }

            // The enum name comes from the Java side, so it is turned into a .NET string through
            // java.lang.Object.toString before the comparison.
            if (destination == ((java.lang.Object)UPSShipType.UPS_SUREPOST.getName()).toString()) {
                CurrentOrderOptionsViewModel = UpsSurePostOrderOptions;
            } else {
                CurrentOrderOptionsViewModel = UpsOrderOptions;
            }
        }

        #endregion

        /// <summary>
        /// One row per box position shared by all loaded orders; MakeBoxesFrom keeps it sized and
        /// filled.
        /// </summary>
        private BulkObservableCollection<BoxDetailsViewModel> _boxDetails = new BulkObservableCollection<BoxDetailsViewModel>();

        public BulkObservableCollection<BoxDetailsViewModel> BoxDetails
        {
            get { return _boxDetails; }
            private set
            {
                if (Equals(_boxDetails, value))
                    return;
                _boxDetails = value;
                OnPropertyChanged(nameof(IsBoxScrollButtonEnabled));
                OnPropertyChanged(nameof(IsSingleBox));
                OnPropertyChanged(nameof(IsAnySelected));
                OnPropertyChanged(nameof(BoxDetails));
            }
        }

        /// <summary>
        /// True when the orders share exactly one box position.
        /// </summary>
        public bool IsSingleBox => BoxDetails.Count == 1;

        /// <summary>
        /// Refreshed whenever any row's IsSelected changes or rows are added or removed.
        /// </summary>
        public bool IsAnySelected => BoxDetails.Any(bdvm => bdvm.IsSelected);

        private BoxDetailsViewModel _selectedBoxDetails;

        public BoxDetailsViewModel SelectedBoxDetails
        {
            get { return _selectedBoxDetails; }
            set
            {
                if (Equals(_selectedBoxDetails, value)) return;
                _selectedBoxDetails = value;
                OnPropertyChanged(nameof(SelectedBoxDetails));
            }
        }

        /// <summary>
        /// Every section and box row receives this genie's RootIssues collection at construction.
        /// </summary>
        private GenieViewModel _genie = new GenieViewModel();

        public virtual GenieViewModel Genie
        {
            get { return _genie; }
            private set
            {
                if (Equals(_genie, value)) return;
                _genie = value;
                OnPropertyChanged(nameof(Genie));
            }
        }

        private OrderChargesViewModel _orderCharges;

        public OrderChargesViewModel OrderCharges
        {
            get { return _orderCharges; }
            set
            {
                if (Equals(_orderCharges, value)) return;
                _orderCharges = value;
                OnPropertyChanged(nameof(OrderCharges));
            }
        }

        private OrderDetailsViewModel _orderDetails;

        public OrderDetailsViewModel OrderDetails
        {
            get { return _orderDetails; }
            set
            {
                if (Equals(_orderDetails, value)) return;
                _orderDetails = value;
                OnPropertyChanged(nameof(OrderDetails));
            }
        }

        private ProductDetailsViewModel _productDetails;

        public ProductDetailsViewModel ProductDetails
        {
            get { return _productDetails; }
            set
            {
                if (Equals(_productDetails, value)) return;
                _productDetails = value;
                OnPropertyChanged(nameof(ProductDetails));
            }
        }

        /// <summary>
        /// Top-level expanders set from the view; OnSearch walks them, so this must be set before a
        /// non-empty search term is assigned.
        /// </summary>
        private IList<DescriptionExpander> _inspectorStackPanels;

        public IList<DescriptionExpander> InspectorStackPanels
        {
            get { return _inspectorStackPanels; }
            set
            {
                if (Equals(_inspectorStackPanels, value)) return;
                _inspectorStackPanels = value;
                OnPropertyChanged(nameof(InspectorStackPanels));
            }
        }

        /// <summary>
        /// Replaced by a new collection on each search, so bindings see a property change rather
        /// than item changes.
        /// </summary>
        private ObservableCollection<SearchResult> _searchResults;

        public ObservableCollection<SearchResult> SearchResults
        {
            get { return _searchResults; }
            private set
            {
                if (Equals(_searchResults, value)) return;
                _searchResults = value;
                OnPropertyChanged(nameof(SearchResults));
            }
        }

        /// <summary>
        /// One line of the search list: a header for a matching panel, or an entry for a matching
        /// label or text box.
        /// </summary>
        public class SearchResult
        {
            /// <summary>
            /// An entry with nothing to scroll to counts as empty.
            /// </summary>
            public bool IsEmpty => ElementToScrollTo == null;
            public FrameworkElement ElementToScrollTo { get; set; }
            public bool IsHeader { get; set; }
            public string LabelText { get; set; }
            public string TextBoxText { get; set; }
            public string IconPath { get; set; }
        }

        private SearchResult _selectedResult;

        public SearchResult SelectedResult
        {
            get { return _selectedResult; }
            set
            {
                if (Equals(_selectedResult, value)) return;
                _selectedResult = value;
                OnPropertyChanged(nameof(SelectedResult));
            }
        }

        private string _searchTerm;

        /// <summary>
        /// Each distinct value, compared ordinally, reruns OnSearch at once; a change in letter
        /// case alone also counts as new.
        /// </summary>
        public string SearchTerm
        {
            get { return _searchTerm; }
            set
            {
                if (string.Equals(_searchTerm, value, StringComparison.Ordinal)) return;
                _searchTerm = value;
                OnPropertyChanged(nameof(SearchTerm));
                OnSearch();
            }
        }

        /// <summary>
        /// Searches one expander and its nested expanders for SearchTerm and merges the hits into
        /// results. The expander is opened before any search and nested expanders are handled
        /// first; it is closed again when its own lookup returns no pairs, whatever its nested
        /// expanders found.
        /// </summary>
        private void searchExpander(
            Expander expander,
            ref Dictionary<KeyValuePair<string, string>, Grid> results
        )
        {
            expander.IsExpanded = true;
            foreach (var expanders in expander.FindVisualChildren<Expander>()) {
                searchExpander(expanders, ref results);
            }

            var localResults = expander.GetLabelValuePairsByKeyword(SearchTerm);
            if (localResults.Count == 0) expander.IsExpanded = false;
            // Indexer assignment lets a later hit with the same label and value replace an earlier
            // one instead of throwing on a duplicate key.
            foreach (var localResult in localResults) results[localResult.Key] = localResult.Value;
        }

        /// <summary>
        /// Builds SearchResults from the inspector panels. Each panel with header text is searched
        /// through its labels, nested expanders and text boxes; a panel with any hit gets a header
        /// entry, then its text box hits only when no label matched, then its label hits. Hits
        /// whose text already contains the panel header are left out. The search ends once more
        /// than five entries exist after a hit, or more than three headers after a panel.
        /// </summary>
        private void OnSearch()
        {
            SearchResults = new ObservableCollection<SearchResult>();
            // An empty or null term leaves the freshly created list empty.
            if (string.IsNullOrEmpty(_searchTerm)) return;

            foreach (var stackPanel in InspectorStackPanels) {
                // Header text comes from a TextBlock header or else the header's ToString; panels
                // with blank headers are not searched.
                var expanderText = (stackPanel.Header as TextBlock)?.Text ?? stackPanel.Header?.ToString();
                if (string.IsNullOrWhiteSpace(expanderText)) continue;

                var results = stackPanel.GetLabelValuePairsByKeyword(SearchTerm);
                foreach (var expander in stackPanel.FindVisualChildren<Expander>()) {
                    searchExpander(expander, ref results);
                }

                var textBoxes = stackPanel.GetTextBoxChildrenByKeyword(SearchTerm);

                if (results.Count > 0 || textBoxes.Count > 0) {
                    SearchResults.Add(
                        new SearchResult {
                            LabelText = expanderText,
                            ElementToScrollTo = stackPanel,
                            IsHeader = true
                        }
                    );
                }

                // Text box hits are listed only for panels with no label hits, e.g. a panel whose
                // only match is a value typed into a field.
                if (textBoxes.Count > 0 && results.Count == 0) {
                    foreach (var textBox in textBoxes) {
                        // Case is ignored by lowering both sides; a text whose content includes
                        // the panel title would only repeat the header, so it is skipped.
                        if (!textBox.Text.ToLower().Contains(expanderText.ToLower())) {
                            SearchResults.Add(
                                new SearchResult {
                                    TextBoxText = textBox.Text,
                                    ElementToScrollTo = textBox,
                                    IsHeader = false
                                }
                            );
                        }
                        // Checked after each candidate, listed or not: a header and five entries
                        // make six, and the search ends there.
                        if (SearchResults.Count > 5) return;
                    }
                }

                foreach (var related in results) {
                    // Label entries end in a colon only when a value is shown next to them.
                    if (!related.Key.Key.ToLower().Contains(expanderText.ToLower())) {
                        SearchResults.Add(
                            new SearchResult {
                                LabelText = related.Key.Key + (!string.IsNullOrEmpty(related.Key.Value) ? ":" : ""),
                                TextBoxText = related.Key.Value,
                                ElementToScrollTo = related.Value,
                                IsHeader = false
                            }
                        );
                    }
                    if (SearchResults.Count > 5) return;
                }

                // Checked after each panel: once four headers are listed, later panels are not
                // searched.
                if (SearchResults.Count(searchResult => searchResult.IsHeader) > 3) return;
            }
        }

        private ObservableCollection<AddressesViewModel> _addresses = new ObservableCollection<AddressesViewModel>();

        public ObservableCollection<AddressesViewModel> Addresses
        {
            get { return _addresses; }
            private set
            {
                if (Equals(_addresses, value)) return;
                _addresses = value;
                OnPropertyChanged(nameof(ShipFromAddress));
                OnPropertyChanged(nameof(ShipToAddress));
                OnPropertyChanged(nameof(BillToAddress));
                OnPropertyChanged(nameof(Addresses));
            }
        }

        /// <summary>
        /// First throws if Addresses holds no section of that type; the constructor adds one for
        /// each of these three.
        /// </summary>
        public AddressesViewModel ShipFromAddress => Addresses.First(p => p.AddressType == AddressType.ShipFrom);
        public AddressesViewModel ShipToAddress => Addresses.First(p => p.AddressType == AddressType.ShipTo);
        public AddressesViewModel BillToAddress => Addresses.First(p => p.AddressType == AddressType.BillTo);

        private ShippingDetailViewModel _shippingDetails;

        public virtual ShippingDetailViewModel ShippingDetails
        {
            get { return _shippingDetails; }
            set
            {
                if (Equals(_shippingDetails, value)) return;
                _shippingDetails = value;
                OnPropertyChanged(nameof(ShippingDetails));
            }
        }

        private MessagesViewModel _messages;

        public MessagesViewModel Messages
        {
            get { return _messages; }
            set
            {
                if (Equals(_messages, value)) return;
                _messages = value;
                OnPropertyChanged(nameof(Messages));
            }
        }

        private CustomValuesViewModel _customValues;

        public CustomValuesViewModel CustomValues
        {
            get { return _customValues; }
            set
            {
                if (Equals(_customValues, value)) return;
                _customValues = value;
                OnPropertyChanged(nameof(CustomValues));
            }
        }

        /// <summary>
        /// True if any loaded order has shipped; false when none are loaded.
        /// </summary>
        public bool IsShipped => Orders.Any(o => o.Shipped);

        /// <summary>
        /// Blocks editing when nothing is loaded, any order has shipped, a section edit is in
        /// progress or the service is offline.
        /// </summary>
        public virtual bool IsFrozen => 
            !Orders.Any()
            || IsShipped
            || IsBusy
            || !IsOnline;

        /// <summary>
        /// Product editing needs at least one selected product and a connection.
        /// </summary>
        public virtual bool IsProductFrozen => 
            !ProductsSelected.Any() ||
            !IsOnline;

        /// <summary>
        /// Adds the loading state, so edits stay blocked while orders are still loading.
        /// </summary>
        public bool IsEditable => !IsFrozen && !OrdersLoadingInfo.IsActive;

        /// <summary>
        /// Tags stay editable for shipped orders and during section edits, as long as orders are
        /// loaded, loading is over and the service is online.
        /// </summary>
        public bool IsTagsEditable => Orders.Any() && !OrdersLoadingInfo.IsActive && IsOnline;

        public bool IsSingleOrder => Orders.Count == 1;

        public bool IsEditableSingleOrder => IsEditable && Orders.Count == 1;

        /// <summary>
        /// Same value as PotentialSelectedCount; this one is raised on every selection change, the
        /// other after each selection pass.
        /// </summary>
        public int SelectedCount => Selection?.Count ?? 0;

        private int _productsDownloaded;

        public int ProductsDownloaded
        {
            get { return _productsDownloaded; }
            set
            {
                if (_productsDownloaded == value) return;
                _productsDownloaded = value;
                OnPropertyChanged(nameof(ProductsDownloaded));
            }
        }

        private int _productsTotalCount;

        public int ProductsTotalCount
        {
            get { return _productsTotalCount; }
            set
            {
                if (_productsTotalCount == value) return;
                _productsTotalCount = value;
                OnPropertyChanged(nameof(ProductsTotalCount));
            }
        }

        public int ProductsSelectedCount => ProductsSelected.Count;

        #region SelectedReport

        private ReportViewModel _selectedReport;

        /// <summary>
        /// Setting it also makes InspectorViewModel_PropertyChanged call LoadLastReport on the new
        /// report.
        /// </summary>
        public ReportViewModel SelectedReport
        {
            get { return _selectedReport; }
            set
            {
                if (Equals(_selectedReport, value)) return;
                _selectedReport = value;
                OnPropertyChanged(nameof(IsReportSelected));
                OnPropertyChanged(nameof(SelectedReport));
            }
        }

        #endregion

        public bool IsReportSelected => SelectedReport != null;

        #region Rules of visibility by Ship via

        /// <summary>
        /// True only when every loaded order uses one of these four ship vias; with no orders, All
        /// returns true.
        /// </summary>
        public bool IsShippingZoneVisible
        {
            get
            {
                return Orders.All(o => {
                    var shipVia = o.ShipVia.ToString("");
                    return new[] {
                        "Endicia",
                        "Stamps.com",
                        "UPS",
                        "Mail Innovations",
                    }.Contains(shipVia);
                });
            }
        }

        /// <summary>
        /// Each order's CordageOrder goes to CoreOrderService.isInternational; one match is enough.
        /// </summary>
        public bool IsInternational => Orders.Any(o => CoreOrderService.isInternational(o.CordageOrder));

        /// <summary>
        /// Raised on ShipToCity changes, since the check reads each order's shipping address.
        /// </summary>
        public bool IsApoFpo =>
            Orders.Any(o => o.CordageOrder.getShippingAddress().isAPOFPO());

        #endregion

        #region PackagingNames

        private ObservableCollection<string> _packagingNames =
            new ObservableCollection<string>();

        public ObservableCollection<string> PackagingNames
        {
            get { return _packagingNames; }
            set
            {
                if (Equals(_packagingNames, value)) return;
                _packagingNames = value;
                OnPropertyChanged(nameof(PackagingNames));
            }
        }

        #endregion

        #region IsBusy

        private bool _isBusy;

        /// <summary>
        /// Set by the section edit handlers; the setter raises the frozen and editable flags that
        /// read it.
        /// </summary>
        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                if (_isBusy == value)
                    return;
                _isBusy = value;
                OnPropertyChanged(nameof(IsFrozen));
                OnPropertyChanged(nameof(IsEditable));
                OnPropertyChanged(nameof(IsEditableSingleOrder));
                OnPropertyChanged(nameof(IsBusy));
            }
        }

        #endregion

        private bool _isOnline;

        /// <summary>
        /// Starts true from the constructor; going offline freezes orders and products and disables
        /// tag editing.
        /// </summary>
        public bool IsOnline
        {
            get { return _isOnline; }
            set
            {
                if (_isOnline == value) return;
                _isOnline = value;
                OnPropertyChanged(nameof(IsFrozen));
                OnPropertyChanged(nameof(IsEditable));
                OnPropertyChanged(nameof(IsEditableSingleOrder));
                OnPropertyChanged(nameof(IsProductFrozen));
                OnPropertyChanged(nameof(IsTagsEditable));
                OnPropertyChanged(nameof(IsOnline));
            }
        }

        private InspectorDragAndDropHandler _dragAndDropHandler;

        public InspectorDragAndDropHandler DragAndDropHandler
        {
            get { return _dragAndDropHandler; }
            set
            {
                if (Equals(_dragAndDropHandler, value))
                    return;
                _dragAndDropHandler = value;
                OnPropertyChanged(nameof(DragAndDropHandler));
            }
        }

        /// <summary>
        /// Reads the notification object as a Java Boolean, and a null object means offline. Any
        /// exception, a failed cast included, is logged and leaves IsOnline unchanged.
        /// </summary>
        [CallbackTarget]
        public void WebSocketServiceStateChangedEventHandler(com.nortetor.cordage.notificationcenter.Notification notification)
        {
            try {
                IsOnline = ((java.lang.Boolean)notification.getObject())?.booleanValue() ?? false;
            } catch (System.Exception e) {
                ExceptionExtensions.Log(e);
            }
        }

        /// <summary>
        /// Re-raised from the drag and drop handler with the same event args.
        /// </summary>
        public event EventHandler SequenceChanged;

        private void DragAndDropHandler_DragDropOperationFinished(object sender, EventArgs e)
        {
            SequenceChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Builds a section through its constructor that takes the shared Orders and the genie's
        /// RootIssues, records it, and hooks its edit notices into the busy counter. The section
        /// type needs a public constructor with those two parameters, or Activator.CreateInstance
        /// throws.
        /// </summary>
        public virtual T RegisterNewOrderSection<T>() where T : InspectorOrderSectionViewModel
        {
            var result = (T) Activator.CreateInstance(typeof(T), Orders, Genie.RootIssues);
            _orderSections.Add(result);
            result.NewValueApplying += OrderSection_NewValueApplying;
            result.NewValueApplied += OrderSection_NewValueApplied;
            return result;
        }

        /// <summary>
        /// Address variant: the constructor also takes the AddressType, so one class serves all
        /// four address sections.
        /// </summary>
        private T RegisterNewOrderSection<T>(AddressType type) where T : AddressesViewModel
        {
            var result = (T) Activator.CreateInstance(typeof(T), Orders, type, Genie.RootIssues);
            _orderSections.Add(result);
            result.NewValueApplying += OrderSection_NewValueApplying;
            result.NewValueApplied += OrderSection_NewValueApplied;
            return result;
        }

        /// <summary>
        /// Counts an edit in progress and shows busy only if an edit is still open 100 ms later, so
        /// quick edits do not flicker the frozen state. The continuation is scheduled on the
        /// current synchronization context, so this must be called on a thread that has one.
        /// </summary>
        private void OrderSection_NewValueApplying(InspectorSectionViewModel<Order> sender)
        {
            Interlocked.Increment(ref _busyRequestCount);
            Task.Run(() => Task.Delay(100)).ContinueWith(
                r => IsBusy = _busyRequestCount > 0,
                TaskScheduler.FromCurrentSynchronizationContext()
            );
        }

        /// <summary>
        /// Lowers the count and updates IsBusy at once; with two overlapping edits it stays busy
        /// until the second ends, e.g. the count going from 2 to 1 keeps IsBusy true.
        /// </summary>
        private void OrderSection_NewValueApplied(InspectorSectionViewModel<Order> sender)
        {
            Interlocked.Decrement(ref _busyRequestCount);
            IsBusy = _busyRequestCount > 0;
        }

        /// <summary>
        /// Reacts to this object's own notices. The Selection case replays Orders_CollectionChanged
        /// with null args, so boxes, panel and genie follow the new controller at once; the
        /// IsFrozen case raises the editable flags that depend on it.
        /// </summary>
        private void InspectorViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SelectedReport)) {
                SelectedReport?.LoadLastReport();
                return;
            } else if (e.PropertyName == nameof(Selection)) {
                SubscribeSelectionListeners(Selection);
                Orders_CollectionChanged(this, null);
            } else if (e.PropertyName == nameof(IsFrozen)) {
                OnPropertyChanged(nameof(IsEditable));
                OnPropertyChanged(nameof(IsEditableSingleOrder));
            }
        }

        #region Genie-related methods and properly

        /// <summary>
        /// Returns at once while refreshing is disabled, so such requests are dropped rather than
        /// queued; otherwise the request is pushed from a pool task into the 200 ms throttle.
        /// </summary>
        public virtual void RequestGenieRefreshing()
        {
            if (_isGenieRefreshingDisabled) return;
            _ = Task.Factory.StartNew(
                () => {
                    _genieSubject.OnNext(0);
                }
            );
        }

        private readonly ISubject<byte, byte> _genieSubject;

        /// <summary>
        /// Re-enables and queues one run, covering requests dropped while disabled.
        /// </summary>
        public void EnableGenieRefreshing()
        {
            _isGenieRefreshingDisabled = false;
            RequestGenieRefreshing();
        }

        /// <summary>
        /// Blocks the caller until a genie run in progress sets the completion event; the event
        /// starts set, so with no run it returns at once. A run that started before the flag was
        /// set still finishes.
        /// </summary>
        public void DisableGenieRefreshing()
        {
            _isGenieRefreshingDisabled = true;
            _genieRefreshingCompleted.WaitOne();
        }

        private bool _isGenieRefreshingDisabled;
        private bool _isGenieRefreshing;
        private readonly object _refreshGenieLocker = new object();
        /// <summary>
        /// Reset when a genie run starts and set in its finally block; DisableGenieRefreshing waits
        /// on it.
        /// </summary>
        private readonly ManualResetEvent _genieRefreshingCompleted = new ManualResetEvent(true);

        /// <summary>
        /// Any change to Orders rebuilds boxes, panel and flags on the spot, then queues a genie
        /// run.
        /// </summary>
        private void Orders_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            MakeFrom();
            RequestGenieRefreshing();
            FocusFirstBoxIfSingleSelection();
        }

        /// <summary>
        /// Only a single loaded order gets its first box focused; selections of several orders keep
        /// the current focus.
        /// </summary>
        private void FocusFirstBoxIfSingleSelection()
        {
            if (Orders.Count != 1) return;
            FocusFirstBox();
        }

        public void FocusFirstBox()
        {
            SelectedBoxDetails = BoxDetails.FirstOrDefault();
        }

        /// <summary>
        /// Adds an empty box to each loaded order unless any of them has shipped;
        /// SelectedBoxDetails then takes whichever row is last in BoxDetails at that point.
        /// </summary>
        public void AddAndSelectNewBox()
        {
            var orders = Orders.ToList();

            if (orders.Any(order => order.Shipped)) return;
            orders.ForEach(o => o.AddEmptyBox());

            SelectedBoxDetails = BoxDetails.LastOrDefault();
        }

        /// <summary>
        /// Maps an order's property name to the flags that depend on it; a null name means all
        /// properties changed, so every order-derived flag is raised. Whatever the name, a genie
        /// run is requested.
        /// </summary>
        private void Orders_ItemPropertyChanged(object sender, string propertyName)
        {
            if (propertyName == null) {
                OnPropertyChanged(nameof(IsShipped));
                OnPropertyChanged(nameof(IsFrozen));
                OnPropertyChanged(nameof(IsInternational));
                OnPropertyChanged(nameof(IsApoFpo));
                OnPropertyChanged(nameof(IsShippingZoneVisible));
            } else if (propertyName == nameof(Order.Shipped)) {
                OnPropertyChanged(nameof(IsShipped));
                OnPropertyChanged(nameof(IsFrozen));
            } else if (propertyName == nameof(Order.Boxes)) {
                // Box rows are rebuilt by sending MakeBoxesFrom to the context captured at
                // construction.
                _uiContext.SendIfContextExists( x => MakeBoxesFrom());
            } else if (
                propertyName == $"{nameof(Order.ShipFromCountry)}" ||
                propertyName == $"{nameof(Order.ShipToCountry)}"
             ) {
                OnPropertyChanged(nameof(IsInternational));
            } else if (propertyName == $"{nameof(Order.ShipToCity)}") {
                OnPropertyChanged(nameof(IsApoFpo));
            } else if (propertyName == $"{nameof(Order.ShipVia)}") {
                OnPropertyChanged(nameof(IsShippingZoneVisible));
            }

            RequestGenieRefreshing();
        }

        /// <summary>
        /// Only IsSelected matters here; it is the one row property a flag of this class reads.
        /// </summary>
        private void BoxDetails_ItemPropertyChanged(object sender, string propertyName)
        {
            if (propertyName != nameof(BoxDetailsViewModel.IsSelected)) return;
            OnPropertyChanged(nameof(IsAnySelected));
        }

        private void BoxDetails_CollectionChanged(object sender,
                                                  NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged(nameof(IsSingleBox));
            OnPropertyChanged(nameof(IsAnySelected));
            OnPropertyChanged(nameof(IsBoxScrollButtonEnabled));
        }

        /// <summary>
        /// Rebuilds box rows before choosing the panel, since OnShipViaNav passes the ship via to
        /// the rows that MakeBoxesFrom left in BoxDetails.
        /// </summary>
        private void MakeFrom()
        {
            MakeBoxesFrom();
            // Reads the ship via from the shipping section rather than from the orders.
            OnShipViaNav(ShippingDetails.ShipVia);
            OnPropertyChanged(nameof(IsShipped));
            OnPropertyChanged(nameof(IsFrozen));
            OnPropertyChanged(nameof(IsSingleOrder));
            OnPropertyChanged(nameof(IsEditableSingleOrder));
            OnPropertyChanged(nameof(IsTagsEditable));
            OnPropertyChanged(nameof(IsInternational));
            OnPropertyChanged(nameof(IsApoFpo));
            OnPropertyChanged(nameof(IsShippingZoneVisible));
        }

        /// <summary>
        /// Synchronized locks on this instance, so two threads never run a rebuild at the same
        /// time.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        protected virtual void MakeBoxesFrom()
        {
            // Only positions every order has get a row: with orders holding 3, 2 and 4 boxes,
            // boxesCount is 2. With no orders DefaultIfEmpty supplies 0, so all rows are removed.
            var boxesCount = Orders.Select(order => order.BoxItems.Count).DefaultIfEmpty().Min();
            BoxDetails.ReduceLength(boxesCount);
            // Adds rows until the count matches; the range is empty when there are already enough
            // rows.
            Enumerable.Range(0, boxesCount - BoxDetails.Count).ToList().ForEach(
                item => BoxDetails.Add(new BoxDetailsViewModel(
                                           new BulkObservableCollection<Box>(),
                                           ShippingDetails.ShipVia,
                                           Genie.RootIssues
                                       )));

            for (int i = 0; i < boxesCount; i++) {
                // Box numbers are zero-based row indexes.
                BoxDetails[i].BoxNumber = i;
                BoxDetails[i].IsSelected = false;
                // Row i gathers box i of each order, which exists because i is below every order's
                // box count.
                BoxDetails[i].ClearAndAddRange(
                    Orders.Select(order => order.BoxItems.Skip(i).First())
                );
                // A null property name tells the row's listeners that all its values changed.
                BoxDetails[i].OnPropertyChanged(null);
            }
        }

        /// <summary>
        /// Rebuilds the genie's issues from the loaded orders, one run at a time under the same
        /// double check used for selection. A caller that finds a run going or refreshing disabled
        /// asks again instead; while disabled, RequestGenieRefreshing drops that request. With no
        /// orders, or any order lacking its CordageOrder, the list is cleared; if any order has
        /// shipped, the orders are marked as okay instead of being checked.
        /// </summary>
        public void RefreshGenie()
        {
            if (_isGenieRefreshing || _isGenieRefreshingDisabled) {
                RequestGenieRefreshing();
                return;
            }

            lock (_refreshGenieLocker) {
                if (_isGenieRefreshing || _isGenieRefreshingDisabled) {
                    RequestGenieRefreshing();
                    return;
                }
                _genieRefreshingCompleted.Reset();
                _isGenieRefreshing = true;
            }

            try {
                if (Orders.Count == 0 || Orders.Any(p => p.CordageOrder == null)) {
                    Log.Warn("Cordage order is null on building Genie List");
                    Genie.Clear();
                    return;
                }
                // A snapshot, so the checks below and the rebuild see one fixed set of orders.
                var localOrders = Orders.ToList();
                if (localOrders.Any(p => p.CordageOrder.hasShipped())) {
                    Genie.MakeOrdersAreOkay(localOrders);
                    return;
                }
                Genie.MakeFrom(localOrders);
            }
            finally {
                // finally covers the early returns too, so the flag and the completion event are
                // restored on every path.
                _isGenieRefreshing = false;
                _genieRefreshingCompleted.Set();
            }
        }

        /// <summary>
        /// Runs on the throttle's thread; the pool task sends RefreshGenie to the captured UI
        /// context through SendIfContextExists.
        /// </summary>
        private void OnGenieRefreshRequested(byte p)
        {
            Task.Factory.StartNew(
                () => {
                    _uiContext.SendIfContextExists(x => RefreshGenie());
                }
            );
        }

        #endregion

        #region special methods for UX

        /// <summary>
        /// Fills boxes, genie issues, charges, order details, addresses, custom values, shipping
        /// details and messages with fixed sample values. OrderDetails, ShippingDetails and
        /// Messages are replaced by new instances that are not registered sections, and the sample
        /// addresses are added next to the four created in the constructor.
        /// </summary>
        private void FillViewModelsWithTestData()
        {
            // BoxDetailsViewModels
            var bdvm = new BoxDetailsViewModel {
                OverrideWeight = "3.98",
                PackageType = "Sample Package #1",
            };
            bdvm.ItemDetails.AddRange(new ObservableCollection<OrderItemDetailsViewModel>() {
                new OrderItemDetailsViewModel() {
                    Quantity = new Int32?(2),
                    Description = "Red Tartan Slaveless and long long description",
                    Weight = "1.2kg",
                },
                new OrderItemDetailsViewModel() {
                    Quantity = new Int32?(8),
                    Description = "Leather Trousers",
                    Weight = "192g",
                },
                new OrderItemDetailsViewModel() {
                    Quantity = new Int32?(1),
                    Description = "Checkered Tie",
                    Weight = "92g",
                },
            });

            BoxDetails.Add(bdvm);

            bdvm = new BoxDetailsViewModel {
                OverrideWeight = "3.98kg",
                PackageType = "Sample Package #2",
            };
            bdvm.ItemDetails.AddRange(new ObservableCollection<OrderItemDetailsViewModel>() {
                new OrderItemDetailsViewModel() {
                    Quantity = new Int32?(2),
                    Description = "Red Tartan Slaveless",
                    Weight = "1.2kg",
                },
                new OrderItemDetailsViewModel() {
                    Quantity = new Int32?(1),
                    Description = "Red Tartan Slaveless",
                    Weight = "1.2kg",
                },
            });
            BoxDetails.Add(bdvm);

            // GenieViewModel
            Genie.RootIssues.Add(new IssueRootViewModel {
                Title = "Order SAMPLE_ORDER_123",
                Issues = new ObservableCollection<NativeOrderIssue> {
                    new NativeOrderIssue {
                        Description = "Missing ShipVia",
                        PropertyNames = new List<string> {"Ship Via"},
                        Image = "/ReadyShipper;component/Images/data_grid/toolbar/issues-icon@2x.png"
                    },
                    new NativeOrderIssue {
                        Description = "Missing ShipType",
                        PropertyNames = new List<string> {"Ship Type"},
                        Image = "/ReadyShipper;component/Images/data_grid/toolbar/warning.png"
                    },
                },
            });

            Genie.RootIssues.Add(new IssueRootViewModel {
                Title = "Box 1",
                Issues = new ObservableCollection<NativeOrderIssue> {
                    new NativeOrderIssue {
                        Description = "Missing ShipVia",
                        PropertyNames = new List<string> {"Ship Via"},
                        Image = "/ReadyShipper;component/Images/data_grid/toolbar/issues-icon@2x.png"
                    },
                    new NativeOrderIssue {
                        Description = "Missing ShipType",
                        PropertyNames = new List<string> {"Ship Type"},
                        Image = "/ReadyShipper;component/Images/data_grid/toolbar/warning.png"
                    },
                },
            });

            // OrderChargesViewModel
            OrderCharges.ImportedTotal = "100 USD";
            OrderCharges.ImportedSnH = "15 USD";
            OrderCharges.ImportedSubTotal = "10 USD";
            OrderCharges.ImportedTax = "100 USD";
            OrderCharges.Total = "100 USD";
            OrderCharges.SnH = "15 USD";
            OrderCharges.SubTotal = "10 USD";
            OrderCharges.Tax = "1 USD";

            // OrderDetailsViewModel
            OrderDetails = new OrderDetailsViewModel {
                OrderNumber = "OR777",
                OrderDate = "25.04.2016 13:77",
                ImportTime = "12.12.2016 17:44",
            };

            // AddressesViewModel
            var avm = AddressesViewModel.CreateTestAddressViewModel(
                AddressType.ShipTo, "NorteTor", "Jane Sample"
                );
            Addresses.Add(avm);
            avm = AddressesViewModel.CreateTestAddressViewModel(
                AddressType.BillTo, "Microsoft", "Bill Gates"
                );
            Addresses.Add(avm);
            avm = AddressesViewModel.CreateTestAddressViewModel(
                AddressType.ShipFrom, "NorteTor", "John Sample"
                );
            Addresses.Add(avm);


            // CustomValues
            CustomValues.CustomerNo = "<not set>";

            // ShippingDetailViewModel
            ShippingDetails = new ShippingDetailViewModel {
                ShipVia = "Endicia",
                ShipType = "First Class Mail International",
                ShipTimeAndDate = "<not shipped>",
                FutureShipDate = DateTime.Parse("22.04.16"),
                ShipCost = "<order not shipped>",
                Gift = true,
                OnHold = true,
            };

            // MessagesViewModel
            Messages = new MessagesViewModel {
                Message = "This is a test message",
                CustomTermsAndConditions = "Copyright (c) 2016",
            };
        }

        #endregion

        #region Drag-n-drop

        /// <summary>
        /// Allows a move only when an order item is dragged over a target item; otherwise Effects
        /// is left unchanged.
        /// </summary>
        public void DragOver(IDropInfo dropInfo)
        {
            var sourceItem = dropInfo.Data as OrderItemDetailsViewModel;

            if (dropInfo.TargetItem == null)
                return;

            if (sourceItem != null)
                dropInfo.Effects = DragDropEffects.Move;
        }

        /// <summary>
        /// Moves one order item between two box rows in every loaded order. The destination is the
        /// target item when it is a box row, else the box row bound to the nearest Grid above the
        /// drop target. A row stands for the same box position in each order, so the item at the
        /// same index is moved in each order's visible boxes, and each order then refreshes its box
        /// items.
        /// </summary>
        public void Drop(IDropInfo dropInfo)
        {
            var sourceItem = dropInfo.Data as OrderItemDetailsViewModel;
            BoxDetailsViewModel destinationBox = null;
            var frameworkElement = dropInfo.VisualTarget as FrameworkElement;

            if (dropInfo.TargetItem is BoxDetailsViewModel) {
                destinationBox = dropInfo.TargetItem as BoxDetailsViewModel;
            } else {
                var grid = UtilsHelper.GetParentOfType<Grid>(frameworkElement);
                if (grid.DataContext is BoxDetailsViewModel) {
                    destinationBox = grid.DataContext as BoxDetailsViewModel;
                }
            }

            if (sourceItem == null || destinationBox == null)
                return;

            var srcBox = BoxDetails.FirstOrDefault(x => x.ItemDetails.Contains(sourceItem));
            if (srcBox == null) return;
            var indexOfSrcBox = BoxDetails.IndexOf(srcBox);
            var indexOfOrderItemInSrcBox =
                srcBox.ItemDetails.IndexOf(sourceItem); // get the original index before the item is moved

            if (indexOfOrderItemInSrcBox == -1) return;

            var indexOfDestinationBox = BoxDetails.IndexOf(destinationBox);
            if (indexOfDestinationBox == -1)
                return;

            // Dropping onto the item's own box does nothing.
            if (indexOfSrcBox == indexOfDestinationBox)
                return;

            foreach (var order in Orders.ToList()) {
                // The lock covers one order at a time and is released at the end of each loop
                // pass; an order the buffer gives no locked order for is skipped.
                using var orderLock = OrderBuffer.Lock(order.CordageOrder);
                if (orderLock.Order == null) continue;
                var boxes = orderLock.Order.getVisibleBoxes();
                // If one order lacks either box position the whole drop stops there, so earlier
                // orders keep the move and later ones do not get it.
                if (boxes.Length <= indexOfSrcBox || boxes.Length <= indexOfDestinationBox) return;

                // moveToBox is called with 1 and the destination box on the item at the source
                // index within the source box.
                boxes[indexOfSrcBox].getItem(indexOfOrderItemInSrcBox).moveToBox(
                    1, boxes[indexOfDestinationBox]
                );
                // Each order's box items are refreshed right after its own move, while its lock is
                // still held.
                order.UpdateBoxItems(true);
            }
        }

        #endregion

        /// <summary>
        /// Only IsActive changes matter; they toggle the editable flags that block edits during
        /// loading.
        /// </summary>
        private void OrdersLoadingInfo_PropertyChanged(object sender,
                                                       PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(OrdersLoadingInformation.IsActive)) return;
            OnPropertyChanged(nameof(IsEditable));
            OnPropertyChanged(nameof(IsTagsEditable));
        }

        #region Inspector Genie-related commands

        /// <summary>
        /// Focuses the row at a zero-based number and reports whether it existed; e.g. with three
        /// rows, 2 selects the last and 3 returns false.
        /// </summary>
        public bool SelectBoxByNumber(int boxNumber)
        {
            if (boxNumber < 0 || boxNumber >= BoxDetails.Count)
                return false;

            SelectedBoxDetails = BoxDetails[boxNumber];
            return true;
        }

        #endregion

        #region Product stuff

        /// <summary>
        /// Static, so every inspector instance shares one products view model.
        /// </summary>
        public static ProductsInspectorViewModel Products { get; set; } =
            new ProductsInspectorViewModel();

        #endregion
    }
}
