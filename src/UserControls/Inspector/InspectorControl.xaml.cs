/*
 * Code-behind for the inspector panel. It takes its InspectorViewModel from DataContext and pushes
 * the Mode and Selection dependency properties into it. It also runs the box operations (split
 * into a new order, add, remove, scale weight) and the navigation to issue and address fields,
 * which expands nested expanders and then scrolls. Search results, tracking links, reports, rate
 * loading and section ordering are handled here too. The state it keeps between calls is the
 * rate-loading task and its cancellation source, the popups opened per grid between mouse enter
 * and leave, and a static timestamp that throttles auto-scrolling while dragging.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using System.Windows.Threading;
using com.nortetor.cordage.orders;
using com.nortetor.cordage.stamps;
using com.nortetor.cordage.tracking;
using com.nortetor.cordage.util;
using com.nortetor.cordage.util.dbtypes;
using com.nortetor.orders;
using MahApps.Metro.Controls;
using ReadyShipper.Constants;
using ReadyShipper.Cordage;
using ReadyShipper.Cordage.NativeDBTypes;
using ReadyShipper.Enumerators;
using ReadyShipper.Model;
using ReadyShipper.Model.Buffers;
using ReadyShipper.Model.Folders;
using ReadyShipper.UserControls.Flyout;
using ReadyShipper.UserControls.Inspector.Address;
using ReadyShipper.UserControls.Inspector.CustomControls;
using ReadyShipper.UserControls.Movement;
using ReadyShipper.UserControls.Primitives;
using ReadyShipper.UserControls.SearchTextBox;
using ReadyShipper.UserControls.VerifyAddress;
using ReadyShipper.Utils;
using ReadyShipper.Utils.Collections;
using ReadyShipper.ViewModels.Folders;
using ReadyShipper.ViewModels.Inspector;
using ReadyShipper.ViewModels.Inspector.Sections;
using ReadyShipper.ViewModels.Reports;
using ReadyShipper.Windows;
using ReadyShipper.Windows.Dialogs;
using ReadyShipper.Windows.Dialogs.Information;
using ReadyShipper.Windows.Main;
using ReadyShipper.Windows.Settings;
using ReadyShipper.Windows.Tracking;
using Order = ReadyShipper.Model.Order;
using OrderItem = com.nortetor.cordage.orders.OrderItem;
using SelectionController = ReadyShipper.Controllers.SelectionController;

namespace ReadyShipper.UserControls.Inspector
{
    /// <summary>
    /// Interaction logic for InspectorControl.xaml
    /// </summary>
    public partial class InspectorControl : UserControl, IInspectorControlView
    {
        /// <summary>
        /// Attached flag; when set to true on an element, dragging over that element scrolls its
        /// ScrollViewer near the top and bottom edges.
        /// </summary>
        public static readonly DependencyProperty ScrollOnDragDropProperty;
        /// <summary>
        /// Time of the last drag auto-scroll step. It is static, so one throttle is shared by every
        /// element that has ScrollOnDragDrop set.
        /// </summary>
        private static DateTime _sLastTime;

        /// <summary>
        /// Defaults to InspectorMode.Custom. Each change is copied into the view model by
        /// OnModePropertyChanged.
        /// </summary>
        public static readonly DependencyProperty ModeProperty = DependencyProperty.Register(
            "Mode",
            typeof(InspectorMode),
            typeof(InspectorControl),
            new PropertyMetadata(InspectorMode.Custom, OnModePropertyChanged));

        /// <summary>
        /// Declared as object, but only a SelectionController value reaches the view model;
        /// anything else arrives there as null.
        /// </summary>
        public static readonly DependencyProperty SelectionProperty = DependencyProperty.Register(
            "Selection",
            typeof(object),
            typeof(InspectorControl),
            new PropertyMetadata(_selection_PropertyChanged));

        /// <summary>
        /// Task for the rate load in progress. It stays non-null until the load's completion
        /// callback clears it, and while it is set no new load starts.
        /// </summary>
        private Task _ratesLoading;
        private UIElement _dummyDragSource = new UIElement();
        /// <summary>
        /// Popups opened by BoxRoot_OnMouseEnter, keyed by the grid the pointer entered, so
        /// BoxRoot_OnMouseLeave can close the right one.
        /// </summary>
        private Dictionary<Grid, FlyoutPopup> openedPopups = new Dictionary<Grid, FlyoutPopup>();
        private UIElement _realDragSource;
        /// <summary>
        /// Cancellation source handed to the current rate load. RefreshRates cancels it on every
        /// call.
        /// </summary>
        private CancellationTokenSource _cancelSource;

        /// <summary>
        /// Registers the ScrollOnDragDrop attached property so that changing its value calls
        /// HandleScrollOnDragDropChanged.
        /// </summary>
        static InspectorControl()
        {
            ScrollOnDragDropProperty = DependencyProperty.RegisterAttached(
                "ScrollOnDragDrop", typeof(bool), typeof(InspectorControl), new PropertyMetadata(false, HandleScrollOnDragDropChanged));
        }

        public InspectorControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Ends any mouse capture held by the drag source on left button release and forgets that
        /// element.
        /// </summary>
        private void sp_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this._realDragSource?.ReleaseMouseCapture();
            this._realDragSource = null;
        }

        private void _shipTypeComboBox_Opened(object sender, EventArgs e)
        {
            this.RefreshRates();
        }

        /// <summary>
        /// Runs only when orders are selected. A call made while a load is in flight cancels that
        /// load and returns without starting a new one; the next call after the completion callback
        /// has cleared _ratesLoading starts a fresh load.
        /// </summary>
        public void RefreshRates()
        {
            if (this.ViewModel.Orders.Count == 0)
            {
                return;
            }

            this._cancelSource?.Cancel();
            if (this._ratesLoading != null)
            {
                return;
            }

            this.SetRatesLoadingIndicatorVisibility(true);
            this._cancelSource = new CancellationTokenSource();
            // The first callback hides the indicator and clears _ratesLoading so that later calls
            // can start again. The second callback logs each failure with the number the rate
            // service reports.
            this._ratesLoading = this.ViewModel.ShippingDetails.LoadActualRatesAsync(this._cancelSource, () =>
            {
                this.SetRatesLoadingIndicatorVisibility(false);
                this._ratesLoading = null;
            }, (number, message) =>
            {
                MainWindow.AddErrorLogWithDispatcher(
                    $"Failed to get rates for {number}. {message}");
            });
        }

        /// <summary>
        /// Goes through the application dispatcher with BeginInvoke, so it can be called from the
        /// rate-loading callbacks off the UI thread. It sets the flag on MainWindow.Instance's
        /// inspector view model as well as on the ship type combo.
        /// </summary>
        public void SetRatesLoadingIndicatorVisibility(bool show)
        {
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                new Action(delegate
                {
                    MainWindow.Instance.InspectorViewModel.ShippingDetails.RatesCalculatingIndicator = show;
                    this._shipTypeCombo2.IsLoadingIndicator = show;
                }));
        }

        public SearchBox SearchBox
        {
            get
            {
                return this.FieldSearchBox;
            }
        }

        public InspectorViewModel ViewModel
        {
            get
            {
                // Casts DataContext and passes the result through CheckNotNull before returning
                // it.
                return (this.DataContext as InspectorViewModel).CheckNotNull((string)null);
            }
        }

        public InspectorMode Mode
        {
            get
            {
                return (InspectorMode)this.GetValue(ModeProperty);
            }
            set
            {
                this.SetValue(ModeProperty, value);
            }
        }

        /// <summary>
        /// Copies the new mode into the view model. If that mode is not the enum default while the
        /// main window is in movement mode, it calls SwitchMovementMode.
        /// </summary>
        private static void OnModePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((InspectorControl)d).ViewModel.Mode = (InspectorMode)e.NewValue;
            if (((InspectorControl)d).ViewModel.Mode != default(InspectorMode) && MainWindow.Instance.IsMovementMode)
            {
                MainWindow.Instance.SwitchMovementMode();
            }
        }

        public object Selection
        {
            get
            {
                return this.GetValue(SelectionProperty);
            }
            set
            {
                this.SetValue(SelectionProperty, value);
            }
        }

        Visibility IInspectorControlView.Visibility
        {
            get
            {
                return this.Visibility;
            }
            set
            {
                this.Visibility = value;
            }
        }

        private static void _selection_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is InspectorControl root))
            {
                return;
            }

            // A non-SelectionController value becomes null here through the as cast.
            root.ViewModel.Selection = e.NewValue as SelectionController;
        }

        /// <summary>
        /// Splits the selected boxes off the first selected order into a new order and logs the
        /// result, in green on success. On success it also updates the current folder so the new
        /// order shows up there.
        /// </summary>
        public void MoveSelectedBoxesIntoNewOrder()
        {
            List<BoxDetailsViewModel> boxes = (from bdvm in this.ViewModel.BoxDetails where bdvm.IsSelected select bdvm).ToList();
            if (boxes.Count == 0)
            {
                MainWindow.AddErrorLog("Select at least one box to move to new order.");
                return;
            }

            // Moves focus to the first box before the split changes the box list.
            this.ViewModel.FocusFirstBox();
            Order sourceOrder = this.ViewModel.Orders.First();
            // Only the first Box of each selected box view model is passed to Split.
            List<Box> switchedBoxes = boxes.Select(bdvm => bdvm.GetBoxes().First()).ToList();
            // Split returns the new order, or null when the split fails; all later steps branch on
            // that.
            Order destinationOrder = sourceOrder.Split(switchedBoxes);
            SolidColorBrush brush = destinationOrder != null ? Brushes.Green : null;
            MainWindow.AddLog($"Order {sourceOrder.OrderNumber} " + (destinationOrder != null ? "has been" : "failed to") + " split.", SeverityLevel.Warn, null, brush);
            if (destinationOrder != null)
            {
                CompactOrderFolder folder = this.ViewModel.Selection.CurrentFolder;
                if (folder != null)
                {
                    // A last-imported folder gets the new order inserted at its top. Any other
                    // folder is only marked out of date.
                    if (folder is LastImportedFolderViewModel lastImportedOrdersFolder)
                    {
                        lastImportedOrdersFolder.AddOnTop(destinationOrder);
                    }
                    else
                    {
                        folder.MarkAsOutOfDate();
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing while the view model is frozen, and needs exactly one selected order.
        /// </summary>
        public void AddBoxWithoutItem()
        {
            if (this.ViewModel.IsFrozen)
            {
                return;
            }

            List<Order> orders = this.ViewModel.Orders.ToList();
            if (orders.Count != 1)
            {
                // Do not add a box if zero or more than one order is selected.
                return;
            }

            orders.First().AddEmptyBoxWithoutItem();
        }

        private void _genieIssueLink_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            NativeOrderIssue issue = (sender as FrameworkElement).Tag as NativeOrderIssue;
            // Ignores clicks on root issues, on issues without a parent, and on elements whose Tag
            // is not a NativeOrderIssue.
            if (issue == null || issue.IsRootOfIssues || issue.Parent == null)
            {
                return;
            }

            // Link leads to UPS MyChoice or Fedex account
            if (OrderFieldDescriptions.UPS_ACCOUNT.getPropertyName()
                .Equals(issue.PropertyNames.FirstOrDefault(), StringComparison.InvariantCultureIgnoreCase))
            {
                // The action depends only on the first property name of the issue, compared
                // case-insensitively: UPS account, general account, the Global Post terms, and
                // otherwise navigation to the field.
                SettingsWindow.Instance.ActivateShipperAccountsTab(ShipVia.UpsOnline);
                SettingsWindow.Instance.ShowDialog();
                return;
            }

            if (OrderFieldDescriptions.ACCOUNT.getPropertyName()
                .Equals(issue.PropertyNames.FirstOrDefault(), StringComparison.InvariantCultureIgnoreCase))
            {
                SettingsWindow.Instance.ActivateShipperAccountsTab();
                SettingsWindow.Instance.ShowDialog();
                return;
            }

            // Opens the Stamps module's terms page in a modal window. When that window closes, the
            // accepted flag is checked again.
            if ("GLOBAL_POST_TERMS".Equals(issue.PropertyNames.FirstOrDefault(), StringComparison.InvariantCultureIgnoreCase))
            {
                StampsShipModule module = CordageShippingModules.Instance.GetShippingModuleByType<StampsShipModule>();
                GeckoContentWindow globalPostTermsAndCondition = new GeckoContentWindow(
                    module.getTermsAndConditionUrl(),
                    "Accept or reject the Global Post Terms and Conditions, then close this dialog.",
                    "Global Post Terms and Conditions");

                // Refreshes the account through getPostageBalance and refreshes the genie right
                // away if the terms are now accepted. Otherwise it checks once more after 3000 ms.
                globalPostTermsAndCondition.Closing += (o, args) =>
                {
                    module.getPostageBalance(module.getStampsAccount());
                    if (module.getStampsAccount().getGlobalPostTermsAccepted() != null
                        && module.getStampsAccount().getGlobalPostTermsAccepted().booleanValue())
                    {
                        this.ViewModel.RefreshGenie();
                        return;
                    }

                    System.Timers.Timer t = new System.Timers.Timer(3000);
                    t.Enabled = true;
                    t.AutoReset = true;

                    // Stopping first keeps AutoReset from firing again. System.Timers.Timer raises
                    // Elapsed on a thread-pool thread, which is why the genie refresh is
                    // marshalled through Dispatcher.Invoke.
                    t.Elapsed += (sender1, eventArgs) =>
                    {
                        t.Stop();
                        module.getPostageBalance(module.getStampsAccount());
                        if (module.getStampsAccount().getGlobalPostTermsAccepted() != null
                            && module.getStampsAccount().getGlobalPostTermsAccepted().booleanValue())
                        {
                            this.Dispatcher.Invoke(() =>
                            {
                                this.ViewModel.RefreshGenie();
                            });
                        }

                        t.Dispose();
                    };
                    t.Start();
                };

                globalPostTermsAndCondition.ShowDialog();
                return;
            }

            // Every other issue moves to its field, but only when the issue says the field is
            // available.
            if (issue.IsFieldAvailable)
            {
                this.GoToIssueField(issue);
            }
        }

        /// <summary>
        /// A blank field name resolves to the address section header. Otherwise it looks for the
        /// named control inside the address content and falls back to the header if none is found.
        /// </summary>
        private FrameworkElement GetAddressControl(AddressType addressType, string fieldName)
        {
            if (String.IsNullOrWhiteSpace(fieldName))
            {
                return this.GetAddressHeaderControl(addressType);
            }
            else
            {
                return FindAddressControlByName(this.GetAddressContentControl(addressType), fieldName) ??
                       this.GetAddressHeaderControl(addressType);
            }
        }

        /// <summary>
        /// When no address of the given type exists, the whole AddressesPanel is returned instead
        /// of a header.
        /// </summary>
        private FrameworkElement GetAddressHeaderControl(AddressType addressType)
        {
            AddressesViewModel element = this.ViewModel.Addresses.FirstOrDefault(a => a.AddressType == addressType);
            if (element == null)
            {
                return this.AddressesPanel;
            }

            int indexOfItemToScrollTo = this.ViewModel.Addresses.IndexOf(element);
            return GetElementInAddressPanelContainerByIndex(indexOfItemToScrollTo)
                .FindVisualChild<DescriptionExpander>("AddressHeaderPanel")
                .CheckNotNull("`AddressHeaderPanel` control missed.", nameof(this.GetAddressHeaderControl));
        }

        /// <summary>
        /// Same lookup as GetAddressHeaderControl, but returns the content panel that holds the
        /// individual address fields.
        /// </summary>
        private FrameworkElement GetAddressContentControl(AddressType addressType)
        {
            AddressesViewModel element = this.ViewModel.Addresses.FirstOrDefault(a => a.AddressType == addressType);
            if (element == null)
            {
                return this.AddressesPanel;
            }

            int indexOfItemToScrollTo = this.ViewModel.Addresses.IndexOf(element);
            return GetElementInAddressPanelContainerByIndex(indexOfItemToScrollTo)
                .FindVisualChild<Panel>("AddressContentPanel")
                .CheckNotNull("`AddressContentPanel` control missed.", nameof(this.GetAddressContentControl));
        }

        private UIElement GetElementInAddressPanelContainerByIndex(int index)
        {
            // ContainerFromIndex returns null when the container has not been generated, for
            // example while the section is collapsed.
            UIElement controlToScrollTo = (UIElement)this.AddressesPanel.ItemContainerGenerator.ContainerFromIndex(index);
            if (controlToScrollTo != null)
            {
                return controlToScrollTo;
            }

            // If no container is generated we will expand panel and get the container again
            this.AddressesSection.IsExpanded = true;
            // Expanding the section and forcing a layout pass generates the containers so the
            // second lookup can succeed. It can still return null.
            this.AddressesSection.UpdateLayout();
            return (UIElement)this.AddressesPanel.ItemContainerGenerator.ContainerFromIndex(index);
        }

        /// <summary>
        /// Merges the selected boxes into the first unselected box and then removes them. It does
        /// nothing while frozen, when the first order has one box or none, when no box is selected,
        /// or when every box is selected.
        /// </summary>
        public void RemoveSelectedBoxes()
        {
            if (this.ViewModel.IsFrozen)
            {
                return;
            }

            Order onlyOrder = this.ViewModel.Orders.FirstOrDefault();
            if (onlyOrder == null || onlyOrder.BoxItems.Count <= 1)
            {
                // Do not remove last box. Must have at least one box.
                return;
            }

            // Works on a snapshot of BoxDetails. Its indexes are then used as positions in each
            // order's getVisibleBoxes() and BoxItems.
            List<BoxDetailsViewModel> localBoxDetails = this.ViewModel.BoxDetails.ToList();
            List<BoxDetailsViewModel> boxesToRemove = localBoxDetails.Where(p => p.IsSelected).ToList();
            BoxDetailsViewModel boxDetailToBeRemainSelected = localBoxDetails.Where(p => !p.IsSelected).FirstOrDefault();

            if (!boxesToRemove.Any() || boxDetailToBeRemainSelected == null)
            {
                return;
            }

            // Descending order matters: removing the higher index first keeps the lower indexes
            // valid. For example, to remove boxes 1 and 3, box 3 goes first and box 1 is still at
            // position 1.
            List<int> indexesOfBoxesToRemove = boxesToRemove
                .Select(b => localBoxDetails.IndexOf(b))
                .OrderByDescending(ix => ix)
                .ToList();
            int ixOfNewSelectedBox = localBoxDetails.IndexOf(boxDetailToBeRemainSelected);

            if (indexesOfBoxesToRemove.Contains(ixOfNewSelectedBox))
            {
                return;
            }

            foreach (Order order in this.ViewModel.Orders.ToList())
            {
                // The order is locked for the whole move-and-remove step, and the lock is released
                // on leaving the using block. Orders for which the lock returns no cordage order
                // are skipped.
                using (OrderBuffer.OrderLock lck = OrderBuffer.Lock(order.CordageOrder))
                {
                    if (lck.Order == null)
                    {
                        continue;
                    }

                    foreach (int ixToRemove in indexesOfBoxesToRemove)
                    {
                        // The visible boxes are read again for each index. If either index is out
                        // of range, the whole method returns, skipping any remaining orders.
                        OrderBox[] visibleBoxes = lck.Order.getVisibleBoxes();
                        if (visibleBoxes.Length <= ixToRemove || visibleBoxes.Length <= ixOfNewSelectedBox)
                        {
                            return;
                        }

                        OrderItem[] items = visibleBoxes[ixToRemove].getItems();
                        for (int i = 0; i < items.Length; i++)
                        {
                            // Takes item 0 of the box being removed on each pass, as many times as
                            // the box had items, and moves it into the surviving box.
                            visibleBoxes[ixToRemove].getItem(0).moveToBox(visibleBoxes[ixOfNewSelectedBox]);
                        }
                    }

                    indexesOfBoxesToRemove.ForEach(ixToRemove => order.RemoveBox(order.BoxItems[ixToRemove]));
                    // Called after the removals, with true, to refresh the order's box items.
                    order.UpdateBoxItems(true);
                }
            }
        }

        private FrameworkElement FindControlByIssue(NativeOrderIssue issue)
        {
            if (issue == null)
            {
                return null;
            }

            // Tries the item-level lookup first. If that finds nothing, it searches the whole
            // inspector by the issue's property names.
            return this.FindControlByItemIssue(issue) ??
                   FindControlByProblemField(this, new Queue<string>(issue.PropertyNames));
        }

        private FrameworkElement FindControlByItemIssue(NativeOrderIssue issue)
        {
            // True when the issue is null or has no ItemIndex; in both cases there is no item row
            // to search.
            if (!issue?.ItemIndex.HasValue ?? true)
            {
                return null;
            }

            // The item's row container can be null when it has not been generated, and the lookup
            // then gives up.
            UIElement item = this.ItemDetailsPanel
                .ItemContainerGenerator.ContainerFromIndex(issue.ItemIndex.Value) as UIElement;

            if (item == null)
            {
                return null;
            }

            return FindControlByProblemField(item, new Queue<string>(issue.PropertyNames));
        }

        private static FrameworkElement FindAddressControlByName(DependencyObject container, string name)
        {
            return FindControlByName(container, AddressOrderOptionsView.FieldToControlTable, name);
        }

        private static FrameworkElement FindControlByName(DependencyObject container,
            IReadOnlyDictionary<string, string> fieldToControlTable, string name)
        {
            // Maps the field name through the table when it has an entry; otherwise the field name
            // itself is used as the control name.
            return (container.FindVisualChild<FrameworkElement>(
                fieldToControlTable.ContainsKey(name) ? fieldToControlTable[name] : name));
        }

        /// <summary>
        /// Tries each property name in queue order and returns the first control found, or null.
        /// The queue is emptied along the way, and null names are searched as an empty string.
        /// </summary>
        private static FrameworkElement FindControlByProblemField(
            DependencyObject container, Queue<string> problemFields)
        {
            while (problemFields.Any())
            {
                var control = container.FindVisualChildByProblemField<FrameworkElement>(
                    problemFields.Dequeue() ?? string.Empty);
                if (control != null)
                {
                    return control;
                }
            }

            return null;
        }

        public void GoToAddressField(AddressType addressType, string fieldName)
        {
            BringToFront(this.GetAddressControl(addressType, fieldName));
        }

        /// <summary>
        /// Expands every collapsed ancestor Expander of a hidden element from the inside out, with
        /// a layout pass at each level so the next one is measured. It also expands the element
        /// itself if it is an Expander, then brings it into view and focuses it only if it ended up
        /// visible.
        /// </summary>
        private static void BringToFront(FrameworkElement uiElement)
        {
            if (!uiElement.IsVisible)
            {
                Expander parent = uiElement.GetParentOfType<Expander>();
                while (parent != null)
                {
                    if (!parent.IsExpanded)
                    {
                        parent.IsExpanded = true;
                        parent.UpdateLayout();
                    }

                    parent = parent.GetParentOfType<Expander>();
                }
            }

            Expander expander = uiElement as Expander;
            if (expander?.IsExpanded == false)
            {
                expander.IsExpanded = true;
                expander.UpdateLayout();
            }

            uiElement.BringIntoView();
            if (uiElement.IsVisible)
            {
                uiElement.Focus();
            }
        }

        /// <summary>
        /// VisibleBoxNumber is zero-based, so a number of 0 that cannot be selected is logged as
        /// "Box #1". The layout pass after selecting a box lets that box's controls exist before
        /// the control search runs.
        /// </summary>
        private void GoToIssueField(NativeOrderIssue issue)
        {
            if (issue.VisibleBoxNumber.HasValue)
            {
                if (!this.ViewModel.SelectBoxByNumber(issue.VisibleBoxNumber.Value))
                {
                    MainWindow.AddErrorLog($"Box #{issue.VisibleBoxNumber.Value + 1} not found.");
                    return;
                }

                this.UpdateLayout();
            }

            FrameworkElement control = this.FindControlByIssue(issue);
            if (control != null)
            {
                BringToFront(control);
            }
            else
            {
                MainWindow.AddErrorLog($"Unable to find <b>{issue.DisplayName}</b> in the inspector.");
            }
        }

        /// <summary>
        /// Uses only the first scale readout. The box comes from the button's Tag, and the weight
        /// is written into OverrideWeight as text.
        /// </summary>
        private void _onPollScale_Click(object sender, RoutedEventArgs e)
        {
            BoxDetailsViewModel box = (sender as Button)?.Tag as BoxDetailsViewModel;
            if (box == null)
            {
                MainWindow.AddErrorLogWithDispatcher("No box was selected. Check that you have selected box on the right.");
                return;
            }

            ScaleReadout[] weights = ScaleDumpUtil.PollScales();
            if (weights.Length == 0)
            {
                MainWindow.AddErrorLogWithDispatcher("No compatible USB scale detected. Check that your scale is on the list of ReadyShipper compatible scales, connected and on.");
                return;
            }

            box.OverrideWeight = ((NativeDBWeight)weights[0].getWeight()).ToString();
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            BoxDetailsViewModel box = (sender as Hyperlink)?.Tag as BoxDetailsViewModel;
            if (String.IsNullOrEmpty(box.TrackingNumber))
            {
                return;
            }

            // Matching "(void)" on the lowercased number catches voided labels in any letter case.
            if (box.TrackingNumber.ToLower().Contains("(void)"))
            {
                MainWindow.AddLog("Unable to track a voided order.", SeverityLevel.Warn, null);
                return;
            }

            List<Box> boxes = box.GetBoxes().ToList();
            com.nortetor.cordage.orders.Order order = boxes.First().CordageBox.getOrder();
            if (order == null)
            {
                return;
            }

            // Without a tracking provider, it builds a carrier tracking URL from the effective
            // ship-via value and opens it with Process.Start. With a provider, it fetches tracking
            // for the first box and shows the results in a modal window.
            ITrackingInformationProvider provider = CoreOrderService.getShippingModule(order)
                .getTrackingInformationProvider();
            if (provider == null)
            {
                string uri = UtilsHelper.BuildTrackingUrl(
                    CoreOrderService.getEffectiveShipViaProvider(order).toString(""), box.TrackingNumber);
                if (uri != null)
                {
                    Process.Start(uri);
                }
            }
            else
            {
                var infoCollection = new ObservableCollection<ReadyShipper.ViewModels.Tracking.PackageTrackingViewModel>();
                List<TrackingInformationRequest> requests =
                    new List<TrackingInformationRequest>()
                    {
                        new TrackingInformationRequest(DBString.of(box.TrackingNumber), boxes.First().CordageBox)
                    };
                try
                {
                    foreach (PackageTracking t in TrackingService.RetrieveTrackingInforation(requests, provider))
                    {
                        infoCollection.Add(new ReadyShipper.ViewModels.Tracking.PackageTrackingViewModel(t));
                    }

                    TrackingWindow dlg = new TrackingWindow();
                    dlg.ViewModel.Initialize(Constants.CarrierLogo.GetLogoImageByCarrierName(provider.getTrackingInformationProviderName()),
                        provider.getNotice(), infoCollection);
                    dlg.ShowDialog();
                }
                catch (Exception ex)
                {
                    ex.Log();
                    MainWindow.AddErrorLogWithDispatcher("Failed to get tracking information. Try again later.");
                }
            }
        }

        /// <summary>
        /// Disables the clicked button while orders are prepared and the report renders. The
        /// finally block re-enables it even if either step throws.
        /// </summary>
        private async void BtnNewReport_OnClick(object sender, RoutedEventArgs e)
        {
            ReportViewModel report = this.ViewModel.SelectedReport;
            if (report == null)
            {
                return;
            }

            if (!(sender is Button applyBtn))
            {
                return;
            }

            applyBtn.IsEnabled = false;
            try
            {
                report.ApplyOptions();

                IEnumerable<Order> orders;
                // A Recent range is limited by SourceLimit and LastId only when the report
                // implements IRecentOrdersSupport. Any other non-Selection range, including Recent
                // without that interface, loads the whole folder. A Selection range filters the
                // selection through ShouldInclude.
                if (report.RangeType == ReportRangeType.Recent && report is IRecentOrdersSupport recentOrders)
                {
                    orders = await MainWindow.Instance.PerformReportPreparationAsync(
                        report.Folder,
                        recentOrders.SourceLimit,
                        recentOrders.LastId);
                }
                else if (report.RangeType != ReportRangeType.Selection)
                {
                    orders = await MainWindow.Instance.PerformReportPreparationAsync(report.Folder);
                }
                else
                {
                    orders = await MainWindow.Instance.PerformReportPreparationForSelection(
                        report.Name,
                        x => report.ShouldInclude(x));
                }

                report.UseOrders(orders);
                // Rendering runs on a thread-pool task while the progress dialog is shown.
                await MainWindow.Instance.PerformActionWithInfinityProgressDialog(report.Name, "Rendering",
                    Task.Run(() => report.RenderReport()));
            }
            finally
            {
                applyBtn.IsEnabled = true;
            }
        }

        /// <summary>
        /// Gives the view model the section expanders in this fixed order.
        /// </summary>
        private void InspectorControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            (this.DataContext as InspectorViewModel).InspectorStackPanels = new List<DescriptionExpander>
            {
                this.ShippingDetailsSection,
                this.ShippingGenieSection,
                this.OrderChargesSection,
                this.AddressesSection,
                this.CustomValuesSection,
                this.BoxDetailsSection,
                this.ItemDetailsSection,
                this.QuickOptionsSection,
            };
        }

        private void _ordersSearchBox_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Down arrow in the focused search box, with results present, makes the result list
            // focusable, selects its first entry and moves focus to it. Marking the key handled
            // stops the search box from handling it too.
            if (e.Key == Key.Down && this._resultsListBox.Items.Count > 0 && this.FieldSearchBox.IsFocused)
            {
                this._resultsListBox.Focusable = true;
                this._resultsListBox.SelectedItem = this._resultsListBox.Items[0];
                this._resultsListBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                e.Handled = true;
                return;
            }

            if (e.Key == Key.Escape)
            {
                this.FieldSearchBox.Reset();
            }
        }

        private void _resultsListBox_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (sender is ListBox view)
            {
                // Up arrow on the first result clears the selection and returns keyboard focus to
                // the search box.
                if (e.Key == Key.Up && view.SelectedIndex == 0)
                {
                    this._resultsListBox.SelectedItem = null;
                    this.FieldSearchBox.Focusable = true;
                    Keyboard.Focus(this.FieldSearchBox);
                    return;
                }

                if (e.Key == Key.Return)
                {
                    // emulating MouseEvent in SelectSearchItem by calling it with custom-made EventArgs because it also should work for enter button click
                    var mouseEvent = new MouseButtonEventArgsSimulation(view.SelectedItem, Mouse.PrimaryDevice, (int)DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds)
                    {
                        OriginalSource = view.SelectedItem
                    };
                    this.SelectSearchItem(view.SelectedItem, mouseEvent);
                }
            }
        }

        private async void _search_OnMouseLeave(object sender, MouseEventArgs e)
        {
            // pause necessary because if we fly out instantly, _searchResultsOverlay gets unloaded and then we don't trigger MouseDown event 
            await Task.Delay(250);
            // After the delay, the search is reset only if the pointer is over neither the results
            // overlay nor the search box.
            if (this._searchResultsOverlay.IsMouseOver || this._searchResultsOverlay.IsMouseDirectlyOver ||
                this.FieldSearchBox.IsMouseOver)
            {
                return;
            }

            this.FieldSearchBox.Reset();
        }

        /// <summary>
        /// Only runs when the inspector is editable. It uses the selected box, or the first box
        /// when none is selected, and the first scale readout.
        /// </summary>
        public void TakeScaleWeight()
        {
            if (!this.ViewModel.IsEditable)
            {
                return;
            }

            var box = this.ViewModel.SelectedBoxDetails ?? this.ViewModel.BoxDetails.FirstOrDefault();
            if (box == null)
            {
                return;
            }

            var weights = ScaleDumpUtil.PollScales();
            if (weights.Length == 0)
            {
                MainWindow.AddErrorLogWithDispatcher("No compatible USB scale detected. Check that your scale is on the list of ReadyShipper compatible scales, connected and on.");
                return;
            }

            box.OverrideWeight = ((NativeDBWeight)weights[0].getWeight()).ToString();
        }

        public void GoToWeightControl()
        {
            if (!this.BoxDetailsSection.IsExpanded)
            {
                this.BoxDetailsSection.IsExpanded = true;
                this.BoxDetailsSection.UpdateLayout();
            }

            BringToFront(this.BoxDetailsSection);
            BringToFront(this._boxOverrideWeight);
            // Clearing the focus scope's focused element first means the following set is a real
            // change even when the weight box already held logical focus. Keyboard focus is then
            // set separately.
            var scope = FocusManager.GetFocusScope(this._boxOverrideWeight);
            FocusManager.SetFocusedElement(scope, null);
            FocusManager.SetFocusedElement(scope, this._boxOverrideWeight);
            Keyboard.Focus(this._boxOverrideWeight);
        }

        private void SelectSearchItem(object sender, MouseButtonEventArgs e)
        {
            InspectorViewModel.SearchResult selectedItem;
            // Only the simulated Enter event carries a non-null OriginalSource that is of type
            // MouseButtonEventArgsSimulation.
            if ((e as MouseButtonEventArgsSimulation)?.OriginalSource != null) // If it was Enter
            {
                // sender is the original list item here, so it is the SearchResult object
                selectedItem = sender as InspectorViewModel.SearchResult;
            }
            else // otherwise we are trying to get item user clicked on. In that case original sender actually is ListBox and not list item
            {
                var item = ItemsControl.ContainerFromElement(sender as ListBox, e.OriginalSource as
                    DependencyObject) as ListBoxItem;
                selectedItem = item?.Content as
                    InspectorViewModel.SearchResult;
            }

            if (selectedItem == null)
            {
                return;
            }

            this.FieldSearchBox.Reset();

            // Expand DescriptionExpanders to show control
            FrameworkElement elementToScrollTo = selectedItem.ElementToScrollTo;
            // Walks up through nested DescriptionExpanders, expanding each one and applying its
            // template. It stops at the first high-level expander or when there is no parent
            // expander left.
            while (true)
            {
                var expander = elementToScrollTo.GetParentOfType<DescriptionExpander>();
                if (expander == null)
                {
                    break;
                }

                expander.IsExpanded = true;
                expander.UpdateLayout();
                expander.ApplyTemplate();
                if (expander.IsHighLevel)
                {
                    break;
                }

                elementToScrollTo = expander;
            }

            // Scrolls to the search result's own element, not to the last expander the loop
            // reached.
            UtilsHelper.VisualEffects.ScrollToVisualElement(this._inspectorScrollViewer, selectedItem.ElementToScrollTo, 150);
        }

        /// <summary>
        /// Shows the popup fully transparent first so its Height and Width can be read, positions
        /// it next to the hovered grid, and only then makes it opaque.
        /// </summary>
        private void BoxRoot_OnMouseEnter(object sender, MouseEventArgs e)
        {
            FlyoutPopup newPopup = new FlyoutPopup();
            Grid senderGrid = sender as Grid;
            ListBoxItem parentOfListBoxItem = senderGrid.GetParentOfType<ListBoxItem>();
            newPopup.DataContext = parentOfListBoxItem.DataContext;
            newPopup.Opacity = 0;
            newPopup.Show();
            double popupHeight = newPopup.Height;
            double popupWidth = newPopup.Width;
            double senderHeight = senderGrid.ActualHeight;
            double senderWidth = senderGrid.ActualWidth;
            // Screen position of the list item's top-left corner. Both coordinates are divided by
            // the font scale factor below.
            Point positionInPopup = parentOfListBoxItem.PointToScreen(new Point(0, 0));
            double screenWidth = SystemParameters.WorkArea.Width;
            double fontScale = WpfScreen.GetFontScaleFactor(this);
            // popupLeft holds the Y coordinate and popupTop holds the X coordinate. They are used
            // that way just below.
            double popupLeft = positionInPopup.Y / fontScale;
            double popupTop = positionInPopup.X / fontScale;
            // Places the popup to the right of the grid and centres it vertically on the grid.
            newPopup.Left = popupTop + senderWidth;
            newPopup.Top = popupLeft + senderHeight / 2 - popupHeight / 2;
            // If the popup would reach the work-area width, it moves to the left of the grid and
            // shows the right arrow instead. For example, X 1000, grid width 300, popup width 250
            // and screen width 1440 gives 1550 ≥ 1440, so Left becomes 1300 − 300 − 250 = 750.
            if (newPopup.Left + popupWidth >= screenWidth)
            {
                newPopup.Left = newPopup.Left - senderWidth - popupWidth;
                newPopup.LeftArrow.Visibility = Visibility.Collapsed;
                newPopup.RightArrow.Visibility = Visibility.Visible;
            }
            else
            {
                newPopup.LeftArrow.Visibility = Visibility.Visible;
                newPopup.RightArrow.Visibility = Visibility.Collapsed;
            }

            newPopup.Opacity = 1;
            // Dictionary.Add throws if this grid already has an entry, so each popup has to be
            // removed by the leave handler before the next enter on the same grid.
            openedPopups.Add(senderGrid, newPopup);
        }

        private void BoxRoot_OnMouseLeave(object sender, MouseEventArgs e)
        {
            Grid senderGrid = sender as Grid;
            if (senderGrid != null && openedPopups.ContainsKey(senderGrid))
            {
                openedPopups[senderGrid].Close();
                openedPopups.Remove(senderGrid);
            }
        }

        private void UIElement_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MovementHelper.SwitchMovementMode(this);
        }

        private void PendingIssue_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Acts only on the second click of a double click.
            if (e.ClickCount != 2)
            {
                return;
            }

            this.ShippingGenieSection.IsExpanded = true;
            this._inspectorScrollViewer.ScrollToVerticalOffset(0);
            // After scrolling to the top, the section's position relative to the scroll viewer is
            // added to the current offset.
            var relativePoint = this.ShippingGenieSection.TranslatePoint(new Point(0, 0), this._inspectorScrollViewer);
            this._inspectorScrollViewer.ScrollToVerticalOffset(this._inspectorScrollViewer.VerticalOffset + relativePoint.Y);
        }

        /// <summary>
        /// Does nothing unless a TextBox inside the inspector has focus. Otherwise it clears the
        /// logical focus of that box's scope and the keyboard focus.
        /// </summary>
        public void ClearFocus()
        {
            TextBox focusedTxtBox = this.FindVisualChildren<TextBox>().Where(p => p.IsFocused).FirstOrDefault();
            if (focusedTxtBox == null)
            {
                return;
            }

            FocusManager.SetFocusedElement(FocusManager.GetFocusScope(focusedTxtBox), null);
            Keyboard.ClearFocus();
        }

        private void _progressImage_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.ViewModel.OrdersLoadingInfo.Cancel();
        }

        private void Expander_IssuesBlockClick(DescriptionExpander sender)
        {
            // Passes FocusIssueBlock to SimpleScheduler with a delay argument of 100.
            new SimpleScheduler().ScheduleAction(() => this.FocusIssueBlock(sender), 100);
        }

        private void ListBox_scrollUp(object sender, RoutedEventArgs e)
        {
            var scrollViewer = this.BoxDetailsNavigationPanel.FindVisualChild<ScrollViewer>();
            if (scrollViewer == null)
            {
                return;
            }

            scrollViewer.PageUp();
        }

        private void ListBox_scrollDown(object sender, RoutedEventArgs e)
        {
            var scrollViewer = this.BoxDetailsNavigationPanel.FindVisualChild<ScrollViewer>();
            if (scrollViewer == null)
            {
                return;
            }

            scrollViewer.PageDown();
        }

        /// <summary>
        /// Starts from the block's first issue control and expands expanders upward, the same way
        /// SelectSearchItem does. It then scrolls to the last element reached, which can be an
        /// expander rather than the control itself.
        /// </summary>
        private void FocusIssueBlock(DescriptionExpander sender)
        {
            FrameworkElement elementToScrollTo = sender.IssueControls.FirstOrDefault();
            while (true)
            {
                var expander = elementToScrollTo.GetParentOfType<DescriptionExpander>();
                if (expander == null)
                {
                    break;
                }

                expander.IsExpanded = true;
                expander.UpdateLayout();
                expander.ApplyTemplate();
                if (expander.IsHighLevel)
                {
                    break;
                }

                elementToScrollTo = expander;
            }

            UtilsHelper.VisualEffects.ScrollToVisualElement(this._inspectorScrollViewer, elementToScrollTo, 150);
        }

        private void _buttonVerifyAddress_Click(object sender, MouseButtonEventArgs e)
        {
            this.VerifyAddress();
        }

        /// <summary>
        /// With no selected orders, an information dialog is shown instead of the verify dialog.
        /// Otherwise the verify dialog opens modally with this control as its view.
        /// </summary>
        public void VerifyAddress()
        {
            var orders = this.ViewModel.Orders;
            if (!orders.Any())
            {
                // "verify" button should be disabled for that rare case
                new InformationDialog("Select order(s) to be able to verify address.", "Information", "Ok").ShowDialog();
                return;
            }

            VerifyAddressDialog dialog = new VerifyAddressDialog(orders, this);
            dialog.ShowDialog();
        }

        private async void DescriptionLinkParentOrderIds_OnLinkClicked(DescriptionLinks sender, int index)
        {
            // Out-of-range indexes and ids that do not parse as long are ignored silently before
            // navigating.
            if (index < 0 || index >= this.ViewModel.OrderDetails.ParentOrderIds.Count)
            {
                return;
            }

            if (!long.TryParse(this.ViewModel.OrderDetails.ParentOrderIds[index], out long orderId))
            {
                return;
            }

            await MainWindow.Instance.SearchAndNavigateTo(orderId);
        }

        private async void DescriptionLinksChildOrderIds_OnLinkClicked(DescriptionLinks sender, int index)
        {
            // Same checks as the parent link, applied to ChildOrderIds.
            if (index < 0 || index >= this.ViewModel.OrderDetails.ChildOrderIds.Count)
            {
                return;
            }

            if (!long.TryParse(this.ViewModel.OrderDetails.ChildOrderIds[index], out long orderId))
            {
                return;
            }

            await MainWindow.Instance.SearchAndNavigateTo(orderId);
        }

        private static void HandleScrollOnDragDropChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            if (dependencyObject == null)
            {
                return;
            }

            var uiElement = dependencyObject as FrameworkElement;
            // Always unsubscribing first means setting true twice leaves a single handler
            // attached.
            Unsubscribe(uiElement);
            if (true.Equals(e.NewValue))
            {
                Subscribe(uiElement);
            }
        }

        /// <summary>
        /// Setter for the ScrollOnDragDrop attached property; a null target is ignored.
        /// </summary>
        public static void SetScrollOnDragDrop(DependencyObject dependencyObject, bool truthValue)
        {
            dependencyObject?.SetValue(ScrollOnDragDropProperty, truthValue);
        }

        private static void Subscribe(UIElement uIElement)
        {
            uIElement.PreviewDragOver += OnContainerPreviewDragOver;
        }

        private static void Unsubscribe(UIElement uIElement)
        {
            uIElement.PreviewDragOver -= OnContainerPreviewDragOver;
        }

        /// <summary>
        /// Auto-scrolls while dragging near the top or bottom edge of the viewport. Steps are
        /// throttled to one per 300 ms when CanContentScroll is set, which scrolls by items, and to
        /// one per 20 ms otherwise, which scrolls by pixels.
        /// </summary>
        private static void OnContainerPreviewDragOver(object sender, DragEventArgs dragEventArgs)
        {
            var container = sender as FrameworkElement;
            if (container == null)
            {
                return;
            }

            // Reads the ScrollViewer.CanContentScroll attached value from the container, which is
            // false unless set.
            var canContentScroll = (bool)container.GetValue(ScrollViewer.CanContentScrollProperty);

            var time = DateTime.UtcNow - _sLastTime;
            if (time.TotalMilliseconds < (canContentScroll ? 300 : 20))
            {
                return;
            }

            _sLastTime = DateTime.UtcNow;

            // The container is the scroll viewer itself, or else the first one inside it.
            var viewPort = container as ScrollViewer ?? container.FindVisualChild<ScrollViewer>();
            if (viewPort == null)
            {
                return;
            }

            var viewPortHeight = viewPort.ActualHeight;
            // The edge zone is 40 units or a quarter of the viewport height, whichever is smaller.
            var scrollRange = Math.Min(40, viewPortHeight * 0.25);
            var currentPoint = dragEventArgs.GetPosition(viewPort).Y;
            // Maximum step size: 3.35 when scrolling by items, 30 when scrolling by pixels.
            var deltaGiven = canContentScroll ? 3.35 : 30;

            // The step grows linearly the closer the pointer is to the edge. For example, with a
            // height of 200, a zone of 40 and pixel scrolling, a pointer at y = 10 scrolls up by
            // 30 × 30 / 40 = 22.5.
            if (currentPoint < scrollRange)
            {
                deltaGiven = deltaGiven * (scrollRange - currentPoint) / scrollRange;
                viewPort.ScrollToVerticalOffset(viewPort.VerticalOffset - deltaGiven);
            }
            else if (currentPoint > viewPortHeight - scrollRange)
            {
                // Mirror of the top case, measured from the bottom edge. At y = 190 in a 200-high
                // viewport, the step is 30 × (40 − 10) / 40 = 22.5 downward.
                deltaGiven = deltaGiven * (scrollRange - (viewPortHeight - currentPoint)) / scrollRange;
                viewPort.ScrollToVerticalOffset(viewPort.VerticalOffset + deltaGiven);
            }
        }

        /// <summary>
        /// Gets the list sequence of section names which are present in the inspector.
        /// Inspector sections are described as DescriptionExpanders and should have a name to be recognizable
        /// (that can be positive rendering from a settings storage)
        /// </summary>
        public List<string> GetCurrentSectionSequence()
        {
            // Items in Sections that are not DescriptionExpanders are left out.
            return this.Sections.Items.Cast<FrameworkElement>().Where(element => element is DescriptionExpander)
                .Select(element => element.Name).ToList();
        }

        /// <summary>
        /// Organizes sections by a provided sequence
        /// </summary>
        public void ApplySectionsSequence(List<string> sections)
        {
            var elements = this.Sections.Items.Cast<FrameworkElement>()
                .Where(element => element is DescriptionExpander).ToList();
            // Does nothing when the counts differ, when sections is null, or when the order
            // already matches.
            if (elements.Count != sections?.Count || elements.Select(element => element.Name).SequenceEqual(sections))
            {
                return;
            }

            if (elements.First().Name != sections.First())
            {
                // there should always be quick options section on the top of the screen
                return;
            }

            // For example, current [Quick, Ship, Addr] and requested [Quick, Addr, Ship] sorts to
            // [Quick, Addr, Ship]. Addr was at 2, so it is removed and reinserted at 1; Ship was
            // at 1, so it is reinserted at 2.
            var sortedElements = elements.OrderBy(element => sections.IndexOf(element.Name)).ToList();
            for (int i = 0; i < sortedElements.Count; i++)
            {
                // Compares against each element's position in the snapshot taken before any moves.
                if (i != elements.IndexOf(sortedElements[i]))
                {
                    this.Sections.Items.Remove(sortedElements[i]);
                    this.Sections.Items.Insert(i, sortedElements[i]);
                }
            }
        }
    }
}
