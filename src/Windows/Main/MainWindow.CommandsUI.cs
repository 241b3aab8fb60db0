/*
 * Runs the main window's commands on the orders selected in the inspector: void, track, return
 * labels, cancel, go to an order by id, InsureShield claims, combining and breaking up orders, and
 * address verification. The static Can* predicates receive the window and enable commands based on
 * the shared flags _shippingInProgress, _voidingInProgress and _combiningInProgress. The void and
 * combining operations set their flag before starting and clear it in a finally block, so the
 * commands are enabled again even when the work throws. Cancelling goes through DoCancel, which
 * sets _doCancelCommand for the tracking and return-label loops to poll and cancels the running
 * ship or void. Per-order callbacks report through the *WithDispatcher log methods, and the rest
 * of the code uses AddLog and AddErrorLog.
 */
using ReadyShipper.Cordage;
using ReadyShipper.Cordage.NativeDBTypes;
using ReadyShipper.Enumerators;
using ReadyShipper.Model;
using ReadyShipper.Model.Buffers;
using ReadyShipper.Model.Folders;
using ReadyShipper.ReadyCloud;
using ReadyShipper.Services;
using ReadyShipper.UserControls.Main;
using ReadyShipper.ViewModels.Insurance.InsureShield;
using ReadyShipper.ViewModels.Main;
using ReadyShipper.Windows.Dialogs.Confirmation;
using ReadyShipper.Windows.Dialogs.Information;
using ReadyShipper.Windows.Import;
using ReadyShipper.Windows.Insurance.InsureShield;
using ReadyShipper.Windows.Tracking;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace ReadyShipper.Windows.Main
{
    public partial class MainWindow
    {
        #region void

        /// <summary>
        /// Returns silently on an empty selection, refuses to start while a void is running, and
        /// asks for confirmation before doing anything; force is passed unchanged to
        /// VoidAllSelectedOrdersAsync.
        /// </summary>
        private async void VoidOrderList(bool force = false)
        {
            if (!InspectorViewModel.Orders.Any())
            {
                return;
            }
            // CanVoid checks the same flag, but this guard still stops a second run if the command
            // fires again while the first run is suspended at its await.
            if (_voidingInProgress)                                               
            {
                AddErrorLog("Voiding already in progress. Please wait.");
                return;
            }

            if (!UIDiagnostic.Ask("ReadyShipper will attempt to void the selected order(s).\r\n\r\nVoid is only valid before a shipment is picked up by the\r\ncarrier and is subject to time limits and other conditions set\r\nby the carrier.\r\n\r\nAttempt to Void Order?", "Void Order"))
            {
                return;
            }

            // The flag is set before the try block so that the finally block clears it on every
            // exit path, including an exception from the view model.
            _voidingInProgress = true;
            try
            {
                BeginOperation();

                // Each run stores a new token source, so a cancel requested during an earlier run
                // does not carry into this one, and CancelVoiding always reaches the current run.
                await ViewModel.VoidAllSelectedOrdersAsync(_voidingTokenSource = new CancellationTokenSource(), force);
            }
            finally
            {
                _voidingInProgress = false;
                EndOperation();
            }
        }

        /// <summary>
        /// Void is allowed only when every selected order is shipped and nothing is shipping or
        /// voiding; All() is true for an empty selection, and VoidOrderList then stops at its Any()
        /// check.
        /// </summary>
        private static bool CanVoid(MainWindow wnd)
        {
            return wnd != null && wnd.InspectorViewModel.Orders.All(order => order.Shipped) && !wnd._shippingInProgress && !wnd._voidingInProgress;
        }

        #endregion

        #region cancel voiding

        public void CancelVoiding()
        {
            // Cancels at most once per run; when no void has started the source is null and
            // nothing happens.
            if (_voidingTokenSource?.IsCancellationRequested == true)
                return;

            _voidingTokenSource?.Cancel();
        }
        #endregion void

        #region track

        /// <summary>
        /// Only requires a non-empty selection; unshipped orders, orders without a CordageOrder and
        /// boxes without tracking numbers are filtered out inside TrackOrderList.
        /// </summary>
        private static bool CanTrack(MainWindow wnd)
        {
            return wnd != null  && wnd.InspectorViewModel.Orders.Any();
        }

        /// <summary>
        /// Handles each carrier group separately: it resolves the carrier's primary shipping
        /// module, builds one request per trackable visible box, then shows a modal TrackingWindow
        /// from provider data or, when there is no provider, opens a tracking URL. For example,
        /// three orders split over two carriers give up to two tracking windows, one after the
        /// other.
        /// </summary>
        public void TrackOrderList()
        {
            BeginOperation();

            // ToList takes a copy of the current selection, and the groups are built from that
            // copy.
            var orders = InspectorViewModel.Orders.ToList();

            var shipVieWGroups = orders.GroupBy(order => order.ShipVia).OrderBy(shipViaViewGroup => shipViaViewGroup.Key);
            foreach (var shipVieWGroup in shipVieWGroups)
            {
                var addon = com.nortetor.cordage.shipping.CoreShipHandler.getPrimaryShippingModuleFor(shipVieWGroup.Key.CordageValue);

                var requests = new List<com.nortetor.cordage.tracking.TrackingInformationRequest>();

                // A carrier without a module or tracking window is logged and skipped as a whole,
                // so none of its orders are tracked.
                if (addon == null || !addon.hasTrackingWindow())
                {
                    AddErrorLog($"Shipping tracking is not supported by {shipVieWGroup.Key}.");
                    continue;
                }

                foreach (var order in shipVieWGroup)
                {
                    // Orders without a CordageOrder are skipped without a log entry.
                    if (order.CordageOrder == null)
                    {
                        continue;
                    }

                    if (!order.Shipped)
                    {
                        AddErrorLog($"Order {order.OrderNumber} is not shipped. Skipped.");
                        continue;
                    }

                    // This check runs per order, after the shipped check; break leaves only this
                    // carrier's order loop, so the requests already collected are still shown and
                    // the next carriers are still processed.
                    if (_doCancelCommand)
                        break;

                    foreach (var box in order.CordageOrder.getVisibleBoxes())
                    {
                        // The effective tracking number decides whether a box can be tracked;
                        // empty numbers are logged and skipped.
                        if (com.nortetor.orders.CoreOrderBoxService.getEffectiveTrackingNumber(box).isEmpty())
                        {
                            AddErrorLog($"Skipped tracking of box {box.toString()}, {order.OrderNumber}, because it has no tracking number.");
                            continue;
                        }

                        // A "(VOID)" prefix marks a voided shipment, and those boxes are skipped
                        // with a log entry.
                        if (com.nortetor.orders.CoreOrderBoxService.getEffectiveTrackingNumber(box).toString().StartsWith("(VOID)"))
                        {
                            AddErrorLog($"Skipped tracking of box {box.toString()}, {order.OrderNumber}, because it has a void tracking number: {box.getTrackingNumber().toString()}");
                            continue;
                        }

                        requests.Add(new com.nortetor.cordage.tracking.TrackingInformationRequest(box.getTrackingNumber(), box));
                    }
                }

                // A carrier with no usable boxes opens neither a window nor a URL.
                if (requests.Count == 0)
                    continue;

                var infoProvider = addon.getTrackingInformationProvider();
                // Without an information provider only the first request is used: a URL is built
                // from its order's effective ship-via provider and its tracking number, and the
                // other boxes in the group are not opened; a null URL launches nothing.
                if (infoProvider == null)
                {
                    if (requests.Count > 0)
                    {
                        var url = UtilsHelper.BuildTrackingUrl(com.nortetor.orders.CoreOrderService.getEffectiveShipViaProvider(requests[0].getBox().getOrderOrThrow()).toString(""), requests[0].getTrackingNumber().toString());
                        if (url != null)
                            Process.Start(url);
                    }
                    continue;
                }

                // A failed retrieval or window is logged and reported, and the loop moves on to
                // the next carrier group.
                try
                {
                    var viewModels = new System.Collections.ObjectModel.ObservableCollection<ViewModels.Tracking.PackageTrackingViewModel>();
                    foreach (var packageTracking in TrackingService.RetrieveTrackingInforation(requests, infoProvider))
                    {
                        viewModels.Add(new ViewModels.Tracking.PackageTrackingViewModel(packageTracking));
                    }

                    var trackingWindow = new TrackingWindow();
                    // The logo is looked up by the provider's own name, and its notice is passed
                    // through to the window.
                    trackingWindow.ViewModel.Initialize(Constants.CarrierLogo.GetLogoImageByCarrierName(infoProvider.getTrackingInformationProviderName()), infoProvider.getNotice(), viewModels);
                    trackingWindow.ShowDialog();
                }
                catch (Exception ex)
                {
                    ex.Log("Failed to get tracking information.");
                    AddErrorLogWithDispatcher("Failed to get tracking information. Try again later.");
                }
            }

            EndOperation();
        }

        #endregion

        #region label return

        /// <summary>
        /// Creates a return-label order for each selected shipped order and gathers the new orders
        /// in a thread-safe bag, so adds from the per-order callback need no lock. After the
        /// operation ends it switches to the LastImported folder, adds each new order on top, marks
        /// the Inbox dirty and selects the new orders. A ConcurrentBag does not keep insertion
        /// order, so the new orders may sit in any order at the top of the folder.
        /// </summary>
        private async Task CreateReturnOrdersAsync()
        {
            var newOrders = new ConcurrentBag<Order>();
            try
            {
                BeginOperation();
                await this.ForEachSelectedOrder<ViewModels.Dialogs.Progress.ReturnLabelCreationViewModel>(
                    (index, order, cancelToken, uiWrapper) =>
                    {
                        // Once the shared token is cancelled, the remaining orders return
                        // immediately.
                        if (cancelToken?.IsCancellationRequested == true)
                            return;
                    
                        if (!order.Shipped)
                        {
                            AddErrorLogWithDispatcher($"Order <b>{order.OrderNumber}</b> wasn't shipped yet. Skipped return label creation.");
                            return;
                        }

                        // The first callback that sees _doCancelCommand cancels the shared token,
                        // so later callbacks exit at the first check; with a null token the ??
                        // false makes this condition false, and the order is processed anyway.
                        if (_doCancelCommand && (!cancelToken?.IsCancellationRequested ?? false))
                        {
                            cancelToken?.Cancel();
                            return;
                        }

                        var newOrder = CreateReturnLabel(order);
                        if (newOrder == null)
                            return;

                        newOrders.Add(newOrder);

                    }, 5);
            }
            finally
            {
                EndOperation();
            }

            // When nothing was created, the current folder and selection stay as they are; each
            // failure has already been logged.
            if (newOrders.IsEmpty)
            {
                return;
            }

            ViewModel.Selection.CurrentFolder = ViewModel.FoldersController.LastImported;

            foreach (var order in newOrders)
            {
                ViewModel.FoldersController.LastImported.AddOnTop(order);
            }

            MarkFolderAsDirty(ViewModel.FoldersController.Inbox);

            await SelectOrdersAsync(newOrders.ToList());
        }

        /// <summary>
        /// Returns the new order, or null after logging the failure with the order number, whether
        /// the controller returned null or threw. The caller therefore only has to skip nulls. On
        /// success it posts new-order notifications, updates both the new and the original order,
        /// and logs the result in green at Warn severity.
        /// </summary>
        private Order CreateReturnLabel(Order order)
        {
            try
            {
                var newOrder = OrderController.Instance.CreateReturnLabelOrder(order);
                if (newOrder == null)
                {
                    AddErrorLogWithDispatcher($"Failed to create return label for {order.OrderNumber}.");
                    return null;
                }

                OrderBuffer.PostNewOrderNotifications(newOrder.CordageOrder);

                OrderUpdater.Instance.Update(newOrder);
                OrderUpdater.Instance.Update(order);

                AddLogWithDispatcher(
                    $"Return label {newOrder.OrderNumber} successfully created.",
                    Constants.SeverityLevel.Warn,
                    null, 
                    System.Windows.Media.Brushes.Green);

                return newOrder;
            }
            catch (Exception ex)
            {
                ex.Log();
                AddErrorLogWithDispatcher($"Failed to create return label for {order.OrderNumber}. Reason: {ex.Message}");
            }

            return null;
        }

        #endregion

        #region print

        /// <summary>
        /// Cancel is offered only while shipping or voiding runs; combining has no cancel path
        /// here.
        /// </summary>
        private static bool CanCancel(MainWindow wnd)
        {
            return wnd != null && (wnd._shippingInProgress || wnd._voidingInProgress);
        }

        private void DoCancel()
        {
            // When both operations run, the message says "Voiding" but both are cancelled;
            // _doCancelCommand is also polled by the tracking and return-label loops.
            if (_shippingInProgress || _voidingInProgress)
            {
                AddErrorLogWithDispatcher($"{(_voidingInProgress ? "Voiding" : "Shipping")} was cancelled.");
                _doCancelCommand = true;

                if (_shippingInProgress)
                {
                    CancelShipment();
                }

                if (_voidingInProgress)
                {
                    CancelVoiding();
                }
            }
        }

        #endregion print

        #region goto

        /// <summary>
        /// Searches the folder that is currently shown.
        /// </summary>
        public async Task SearchAndNavigateTo(long id) => await SearchAndNavigateTo(ViewModel.Selection.CurrentFolder, id);

        /// <summary>
        /// Looks up the id in the folder. If it is missing while a date range or the folder query Q
        /// narrows the list, the user can clear both, and the search runs once more. A found
        /// content index is mapped to a UI row; -1 means the order is not shown as a row, and
        /// nothing is selected.
        /// </summary>
        public async Task SearchAndNavigateTo(CompactOrderFolder folder, long id)
        {
            var index = await PerformOrderSearch(folder, id);
            if (index is null)
            {
                if (ViewModel.IsDateRangeUsed || !string.IsNullOrEmpty(folder.Q))
                {
                    var needClearFilters = new ConfirmationDialog("Order not found. Remove date range and search filters?", "Order Search", confirmButtonText: "Remove", cancelButtonText: "Cancel").ShowDialog();
                    // ShowDialog returns bool?; only an explicit true counts, so closing the
                    // dialog leaves the filters in place.
                    if (needClearFilters.HasValue && needClearFilters.Value)
                    {
                        ViewModel.ClearDateRange();
                        // The query is cleared only on this folder, while the date range is
                        // cleared through the view model.
                        folder.Q = null;

                        index = await PerformOrderSearch(folder, id);
                    }
                }
            }

            if (index is null)
                return;

            // The search yields an index into the folder content, while Rows is indexed by UI
            // position, so the index has to be mapped before Rows can be used.
            int uiIndex = folder.GetUIIndexByContentIndex(index.Value);
            if (uiIndex == -1)
                return;

            ViewModel.Selection.CurrentFolder = folder;
            _dataGridOrders.ScrollIntoView(ViewModel.Rows[uiIndex]);
            _dataGridOrders.SelectedItem = ViewModel.Rows[uiIndex];
        }

        #endregion goto

        #region key navigation

        private bool IsKeyedImportActive()
        {
            // True when the import window's singleton shows the keyed-import process page.
            return ReadyShipper.Windows.Import.ImportOrderWindow.Instance.ViewModel.CurrentPage ==
                                                                                    ImportMapWizardPages.KeyedImportProcessPage;
        }

        private void GoToKeyedImportPageBack()
        {
            // Show would only focus the import window, which is open on the keyed-import page.
            ImportOrderWindow.Instance.NavigateToMainPage();
        }
        #endregion key navigation

        #region Create an InsureShield claim
        /// <summary>
        /// Works on the first selected order; the matching gate requires exactly one selected
        /// order. A claim window opens modally for each box in turn, and an exception stops the
        /// remaining boxes and is logged with the order number.
        /// </summary>
        private void CreateAnInsureShieldClaim()
        {
            var order = InspectorViewModel.Orders.First();
            if (!ClaimViewModel.IsClaimCreationAvailable(order))
                return;

            try
            {
                foreach (var box in order.BoxItems)
                {
                    var claimWindow = new ClaimWindow(box);
                    claimWindow.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                ex.Log();
                AddErrorLogWithDispatcher($"Failed to show the Create a Claim window for {order.OrderNumber}. Reason: {ex.Message}");
            }
        }

        /// <summary>
        /// Requires exactly one selected order that the claim view model accepts.
        /// </summary>
        private bool IsClaimCreationAvailable()
        {
            return InspectorViewModel.Orders.Count == 1 && ClaimViewModel.IsClaimCreationAvailable(InspectorViewModel.Orders.First());
        }
        #endregion

        #region Check InsureShield claim status
        /// <summary>
        /// Shows the status only when the returned text is not empty or whitespace; otherwise it
        /// does nothing.
        /// </summary>
        private void CheckInsureShieldClaimStatus()
        {
            var order = InspectorViewModel.Orders.First();
            if (!ClaimViewModel.IsClaimStatusVerificationAvailable(order))
                return;

            var status = ClaimViewModel.CheckInsureShieldClaimStatus(order);
            if (string.IsNullOrWhiteSpace(status))
                return;

            new InformationDialog(status, "Information").ShowDialog();
        }

        /// <summary>
        /// Requires exactly one selected order that the claim view model accepts for a status
        /// check.
        /// </summary>
        private bool IsClaimStatusVerificationAvailable()
        {
            return InspectorViewModel.Orders.Count == 1 && ClaimViewModel.IsClaimStatusVerificationAvailable(InspectorViewModel.Orders.First());
        }
        #endregion

        #region Upload document to InsureShield claim
        /// <summary>
        /// Opens one modal upload window per box of the first selected order, one after another.
        /// </summary>
        private void UploadAnInsureShieldClaimDocument()
        {
            var order = InspectorViewModel.Orders.First();
            if (!ViewModels.Insurance.InsureShield.UploadDocumentViewModel.IsDocumentUploadingAvailable(order))
                return;

            foreach (var box in order.BoxItems)
            {
                var uploadDocumentWindow = new UploadDocumentWindow(box);
                uploadDocumentWindow.ShowDialog();
            }
        }

        private bool IsDocumentUploadingAvailable()
        {
            // Requires exactly one selected order that the upload view model accepts.
            return InspectorViewModel.Orders.Count == 1 && UploadDocumentViewModel.IsDocumentUploadingAvailable(InspectorViewModel.Orders.First());
        }
        #endregion

        #region

        /// <summary>
        /// These three commands depend on the single-order selection and its claim state, so their
        /// CanExecute is raised again on the UI thread; opening the submenu triggers this, so the
        /// items match the current selection.
        /// </summary>
        private void UpdateMainCommands()
        {
            InUIthread(w =>
            {
                CreateAnInsureShieldClaimCommand.RaiseCanExecuteChanged(w);
                CheckInsureShieldClaimStatusCommand.RaiseCanExecuteChanged(w);
                UploadAnInsureShieldClaimDocumentCommand.RaiseCanExecuteChanged(w);
            });
        }

        private void MenuItem_OnSubmenuOpened(object sender, RoutedEventArgs e)
        {
            UpdateMainCommands();
        }

        #endregion

        #region combining

        /// <summary>
        /// Combining items needs at least two selected orders and no ship, void or combine in
        /// progress.
        /// </summary>
        private static bool CanCombineItems(MainWindow wnd)
        {
            return wnd != null && wnd.ViewModel.Selection.Count > 1 && !wnd._shippingInProgress && !wnd._voidingInProgress && !wnd._combiningInProgress;
        }

        /// <summary>
        /// Refuses to start while another combine or break-up runs. It cancels rate fetching and
        /// moves keyboard focus to the window, then pauses the order synchronizer and Genie
        /// refreshing; the finally block restores all of these. It collects the selected orders by
        /// index and sorts them by their position in Selection.UIIndexes, so the first order
        /// becomes the one that receives the items.
        /// </summary>
        private async Task CombineOrderItemsAsync()
        {
            if (_combiningInProgress)
            {
                AddErrorLog("Combining already in progress. Please wait.");
                return;
            }
            _combiningInProgress = true;

            InspectorPanel.ViewModel.ShippingDetails.CancelRatesFetching();
            InspectorPanel.ClearFocus();
            Keyboard.Focus(this);

            try
            {
                BeginOperation();
                ViewModel.StopOrdersSynchronizer();
                InspectorViewModel.DisableGenieRefreshing();

                ShowProgressPanel(true, ProgressType.Combining, "Combining order(s) ...");
                AddLogWithDispatcher("Start Combining...", Constants.SeverityLevel.Info);

                var orders = new ConcurrentDictionary<int, Order>();
                await this.ForEachSelectedOrder<ViewModels.Dialogs.Progress.ReturnLabelCreationViewModel>(
                    (index, order, cancelToken, uiWrapper) =>
                    {
                        if (cancelToken?.IsCancellationRequested == true)
                            return;

                        orders.TryAdd(index, order);

                    }, 5);

                // For example, with UIIndexes [7, 2], IndexOf gives 0 for key 7 and 1 for key 2,
                // so the order under key 7 comes first and is the target.
                var ordersSorted = orders.OrderBy(x => ViewModel.Selection.UIIndexes.IndexOf(x.Key)).Select(x => x.Value).ToList();

                await DoCombineOrderItemsAsync(ordersSorted);
            }
            finally
            {
                ShowProgressPanel(false, ProgressType.Combining);

                _combiningInProgress = false;
                EndOperation();
                InspectorViewModel.EnableGenieRefreshing();
                ViewModel.StartOrdersSynchronizer();
            }
        }

        /// <summary>
        /// CoreOrderService checks the list and fills reason, which is logged as a warning on
        /// rejection. After confirmation, the items of every other order are combined into the
        /// first order by ReadyCloudId. Success is logged in green, and the first order is selected
        /// in either case.
        /// </summary>
        private async Task DoCombineOrderItemsAsync(List<Order> orders)
        {
            var reason = string.Empty;
            if (!CoreOrderService.IsItemsCombiningAccepted(orders, ref reason))
            {
                AddLog(reason, Constants.SeverityLevel.Warn);
                return;
            }

            var firstOrder = orders.First();
            var otherOrders = orders.Skip(1).ToList();

            var ordersInString = string.Join(", ", otherOrders.Select(x => x.OrderNumber));

            var isConfirmed = new ConfirmationDialog($"Are you sure you want to combine items for {ordersInString} orders with {firstOrder.OrderNumber}?", "Combine Items", confirmButtonText: "Combine", cancelButtonText: "Cancel").ShowDialog();
            if (isConfirmed != true)
            {
                return;
            }

            var isSuccess = CoreOrderService.CombineItems(firstOrder.ReadyCloudId, otherOrders.Select(x => x.ReadyCloudId).ToList());
            var color = isSuccess ? System.Windows.Media.Brushes.Green : null;

            AddLog($"Combining Items for {ordersInString} orders with {firstOrder.OrderNumber} " + (isSuccess ? "was successful." : "failed."), Constants.SeverityLevel.Warn, null, color);

            await SelectOrderAsync(firstOrder);
        }

        private static bool CanCombine(MainWindow wnd)
        {
            // The original order and its split order are selected.
            return wnd != null && wnd.ViewModel.Selection.Count == 2 && !wnd._shippingInProgress && !wnd._voidingInProgress && !wnd._combiningInProgress;
        }

        /// <summary>
        /// Combines a split order back into its original and then selects the original. For
        /// example, if the split order A, whose parent ids hold B's id, is clicked before B, then
        /// master starts as A and child as B; the check below swaps them, so B is the master.
        /// </summary>
        private async Task CombineAsync()
        {
            var master = InspectorViewModel.Orders.ElementAtOrDefault(0);
            var child = InspectorViewModel.Orders.ElementAtOrDefault(1);
            // Orders follows the order of the clicks, so the original is the order whose id the
            // other's parent ids hold, whichever of the two was selected first.
            if (child != null && master?.ParentOrderIds?.Any(id => id.AsLong() == child.ReadyCloudId) == true)
            {
                (master, child) = (child, master);
            }

            // The service decides whether the pair can be combined and fills reason, which is
            // logged as a warning when it refuses.
            var reason = string.Empty;
            if (!CoreOrderService.IsCombinationAccepted(master, child, ref reason))
            {
                AddLog(reason, Constants.SeverityLevel.Warn);
                return;
            }

            var isConfirmed = new ConfirmationDialog($"Are you sure you want to combine {child.OrderNumber} back into {master.OrderNumber}?", "Combine Orders", confirmButtonText: "Combine", cancelButtonText: "Cancel").ShowDialog();
            if (isConfirmed != true)
            {
                return;
            }

            // Combine gets the ReadyCloudIds of both orders, and its bool result chooses the log
            // text and the green colour.
            var isSuccess = CoreOrderService.Combine(master.ReadyCloudId, child.ReadyCloudId);
            AddLog($"Combining {child.OrderNumber} back into {master.OrderNumber} " + (isSuccess ? "was successful." : "failed."), Constants.SeverityLevel.Warn, null, isSuccess ? System.Windows.Media.Brushes.Green : null);

            await SelectOrderAsync(master);
        }

        #endregion

        #region verify address 

        private static bool CanVerifyAddress(MainWindow wnd)
        {
            // Only requires the inspector panel to exist; the selection is not checked here.
            return wnd != null && wnd.InspectorPanel != null;
        }

        private void VerifyAddress()
        {
            InspectorPanel.VerifyAddress();
        }

        #endregion verify address

        #region break up items combining

        private static bool CanBreakUpItemsCombining(MainWindow wnd)
        {
            // Breaking up needs exactly one selected order and no ship, void or combine in
            // progress.
            return wnd != null && wnd.ViewModel.Selection.Count == 1 && !wnd._shippingInProgress && !wnd._voidingInProgress && !wnd._combiningInProgress;
        }

        /// <summary>
        /// Uses the same guard, focus handling and synchronizer pause as combining, and passes the
        /// first inspector order to the break-up step.
        /// </summary>
        private async Task BreakUpItemsCombiningAsync()
        {
            if (_combiningInProgress)
            {
                AddErrorLog("Combining already in progress. Please wait.");
                return;
            }
            _combiningInProgress = true;

            InspectorPanel.ViewModel.ShippingDetails.CancelRatesFetching();
            InspectorPanel.ClearFocus();
            Keyboard.Focus(this);

            try
            {
                BeginOperation();
                ViewModel.StopOrdersSynchronizer();
                InspectorViewModel.DisableGenieRefreshing();

                ShowProgressPanel(true, ProgressType.Combining, "Breaking up the order ...");
                AddLogWithDispatcher("Start Breaking Up ...", Constants.SeverityLevel.Info);

                await DoBreakUpItemsCombiningAsync(InspectorViewModel.Orders.FirstOrDefault());
            }
            finally
            {
                ShowProgressPanel(false, ProgressType.Combining);

                _combiningInProgress = false;
                EndOperation();
                InspectorViewModel.EnableGenieRefreshing();
                ViewModel.StartOrdersSynchronizer();
            }
        }

        /// <summary>
        /// Validates through CoreOrderService first, which fills reason, then asks for
        /// confirmation. BreakUpItemsCombining returns the ids of the affected orders, and a
        /// non-empty list counts as success.
        /// </summary>
        private async Task DoBreakUpItemsCombiningAsync(Order order)
        {
            var reason = string.Empty;
            if (!CoreOrderService.IsBreakUpItemsCombiningAccepted(order, ref reason))
            {
                AddLog(reason, Constants.SeverityLevel.Warn);
                return;
            }

            if (order == null)
                return;

            var isConfirmed = new ConfirmationDialog($"Are you sure you want to break up {order.OrderNumber}?", "Break Up Items Combining", confirmButtonText: "Break Up", cancelButtonText: "Cancel").ShowDialog();
            if (!(isConfirmed ?? false))
            {
                return;
            }

            var affectedOrders = CoreOrderService.BreakUpItemsCombining(order.ReadyCloudId);
            var color = affectedOrders.Count > 0 ? System.Windows.Media.Brushes.Green : null;

            AddLog($"Breaking up for {order.OrderNumber} " + (affectedOrders.Count > 0 ? "was successful." : "failed."), Constants.SeverityLevel.Warn, null, color);

            // Each affected order in the buffer is refreshed with a null property name; ids that
            // are not in the buffer are skipped by the ?. operator.
            affectedOrders.ForEach(childId =>
            {
                OrderBuffer.Instance.GetOrderById(childId)?.OnPropertyChanged(null);
            });

            // The original order's id is put first, so it leads the new selection; for example,
            // order 40 with affected ids [41, 42] is selected as [40, 41, 42].
            affectedOrders.Insert(0, order.ReadyCloudId);

            await SelectOrdersAsync(affectedOrders);
        }

        #endregion
    }
}
