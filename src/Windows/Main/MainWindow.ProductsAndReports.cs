/*
 * Handles the main window's menu, button and selection events for orders, products, reports,
 * packaging duplicates and insurance, and saves the window state and inspector layout. Most
 * long-running operations use the same sequence on the shared GlobalProgressIndicationDialog:
 * LockAsync returns a cancellation token source, Reset sets the counter, the work starts with an
 * empty continuation on the UI context, ShowDialogWithDelay shows the dialog, the continuation is
 * awaited, and Unlock runs in a finally block. Progress callbacks from the work start pool tasks
 * that post Reset or Increase to the UI thread. Because the awaited task is the empty
 * continuation, a fault or cancellation in the work does not reach the caller unless the work task
 * is awaited separately.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using com.nortetor.cordage.util;
using com.nortetor.cordage.util.dbtypes;
using Microsoft.Win32;
using ReadyShipper.Constants;
using ReadyShipper.Controllers;
using ReadyShipper.Model.Buffers;
using ReadyShipper.Model.Filters;
using ReadyShipper.Model.Folders;
using ReadyShipper.Model.Folders.Events;
using ReadyShipper.ReadyCloud;
using ReadyShipper.ReadyCloud.Orders;
using ReadyShipper.ReadyCloud.Packagings;
using ReadyShipper.ViewModels.Dialogs.Progress;
using ReadyShipper.ViewModels.Folders;
using ReadyShipper.ViewModels.Main;
using ReadyShipper.ViewModels.Products;
using ReadyShipper.ViewModels.Reports;
using ReadyShipper.Windows.Dialogs.Progress;
using ReadyShipper.Windows.Import;
using SessionProvider = com.nortetor.cordage.readycloud.session.SessionProvider;
using SettingsWindow = ReadyShipper.Windows.Settings.SettingsWindow;
using Settings7 = ReadyShipper.Cordage.Settings.Settings7;
using Window = System.Windows.Window;
using Task = System.Threading.Tasks.Task;
using Action = System.Action;

namespace ReadyShipper.Windows.Main
{
    public partial class MainWindow : Window, IDisposable
    {
        private void MainWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            // The saved state is a string, so a missing or unparsable value falls back to Normal
            // instead of throwing.
            WindowState = Enum.TryParse(Properties.Settings.Default.MainWindowState, out WindowState windowState)
                ? windowState
                : WindowState.Normal;

            // The saved section order is applied before the handler is attached, so restoring it
            // does not immediately write the same order back to settings.
            InspectorPanel.ApplySectionsSequence(NativeSettings.Instance.GetInspectorSectionsSequence());
            InspectorViewModel.SequenceChanged += InspectorPanel_SequenceChanged;
        }

        private void InspectorPanel_SequenceChanged(object sender, EventArgs e)
        {
            // Saves the inspector's current section order each time the user changes it, so the
            // next MainWindow_OnLoaded restores it.
            NativeSettings.Instance.SetInspectorSectionsSequence(InspectorPanel.GetCurrentSectionSequence());
        }

        private async void MessageConsole_OnOrderLinkHandling(object sender, long id)
        {
            // Searches in the all-orders folder, cast to CompactOrderFolder, and navigates to the
            // order id carried by the clicked console link.
            await SearchAndNavigateTo((CompactOrderFolder) ViewModel.FoldersController.AllOrders, id);
        }

        private void MenuItem_SearchAndNavigateTo58895884_OnClick(object sender, RoutedEventArgs e)
        {
            PostOrderLinkTestMessage(58895884);
        }

        private void MenuItem_SearchAndNavigateTo58895880_OnClick(object sender, RoutedEventArgs e)
        {
            PostOrderLinkTestMessage(58895880);
        }

        private void MenuItem_SearchAndNavigateTo24433157_OnClick(object sender, RoutedEventArgs e)
        {
            PostOrderLinkTestMessage(24433157);
        }

        private void MenuItem_SearchAndNavigateTo17941925_OnClick(object sender, RoutedEventArgs e)
        {
            PostOrderLinkTestMessage(17941925);
        }

        private void PostOrderLinkTestMessage(long id)
        {
            // Writes a warning whose anchor's href ends with the given id, so the console shows a
            // clickable order link.
            AddLog(
                $"Order link test <a href='http://readyshipper/core/orders/{id}'>{id}</a>.",
                SeverityLevel.Warn);
        }

        private async Task<List<ReadyShipper.Model.Order>> DownloadAllDailyShippedOrdersAsync(
            string title,
            string shipVia,
            CancellationTokenSource tokenSource)
            => await DownloadAllDailyShippedOrdersAsync(title, Enumerable.Repeat(shipVia, 1), tokenSource);

        private async Task<List<ReadyShipper.Model.Order>> DownloadAllDailyShippedOrdersAsync(
            string title,
            IEnumerable<string> shipVias,
            CancellationTokenSource tokenSource)
        {
            // Blank and whitespace-only values are dropped, and when none remain the method
            // returns before the dialog is locked.
            var values = shipVias.Where(v => !string.IsNullOrWhiteSpace(v)).ToList();
            if (values.Count == 0)
                return new List<ReadyShipper.Model.Order>();

            var showTokenSource = await GlobalProgressIndicationDialog.Instance
                .LockAsync<AllDailyShippedLoadingViewModel>(title);

            // The folder is built here and only used for this download, so its loaded orders are
            // read back from OrderBuffer at the end.
            var folder = new DailyShippedFolderViewModel().ApplyShipVia(values);

            // Each count change resets the dialog's maximum; the pool task keeps the event thread
            // from doing the UI work itself.
            folder.ItemsCountChanged += (s, args) => new Task(() =>
            {
                InUIthread(w => GlobalProgressIndicationDialog.Instance.Reset(args.ItemsCount));
            }).Start();

            try
            {
                GlobalProgressIndicationDialog.Instance.Reset(0);

                // The builder runs with the dialog's token source, so Cancel in the dialog stops
                // the download; the empty continuation on the UI context means the await below
                // never throws.
                var task = ViewModel.CreateDownloadAllOrdersBuilder(folder)
                    .AssignOrderLoadedEventHandler(s =>
                    {
                        new Task(() =>
                        {
                            InUIthread(w => GlobalProgressIndicationDialog.Instance.Increase());
                        }).Start();
                    })
                    .SetCancellationTokenSource(showTokenSource)
                    .Run()
                    .ContinueWith(t => { }, TaskScheduler.FromCurrentSynchronizationContext());

                // The dialog is shown only after the download has started, with the same token
                // source that the download observes.
                GlobalProgressIndicationDialog.Instance.ShowDialogWithDelay(showTokenSource);

                await task;

                // A download cancelled in the dialog is passed on to the caller's token source
                // (Unlock cancels the dialog's own token after every run).
                if (showTokenSource.IsCancellationRequested)
                {
                    tokenSource.Cancel();
                }
            }
            finally
            {
                GlobalProgressIndicationDialog.Instance.Unlock();
            }

            // Returns whatever the buffer holds for the folder, which after a cancelled run may be
            // only the orders loaded before cancellation.
            return OrderBuffer.Instance.GetLoadedOrders((CompactOrderFolder) folder).ToList();
        }

        private async void ViewModel_AutomaticViewFormRefreshingEnabled(MainWindowViewModel sender)
        {
            // Clearing the suspension first lets OrderController resume before the cached updates
            // are applied.
            OrderController.Instance.IsSuspended = false;
            await HandleCachedUpdatedEvents();
        }

        private void ViewModel_AutomaticViewFormRefreshingDisabled(MainWindowViewModel sender)
        {
            OrderController.Instance.IsSuspended = true;
        }

        /// <summary>
        /// Applies the update events cached while automatic refreshing was off, with a cancellable
        /// progress dialog that counts each applied event.
        /// </summary>
        public async Task HandleCachedUpdatedEvents()
        {
            // Any rate fetching in the inspector is stopped before the synchronization takes over
            // the shared dialog.
            InspectorPanel.ViewModel.ShippingDetails.CancelRatesFetching();
            
            var showTokenSource =
                await GlobalProgressIndicationDialog.Instance.LockAsync<ReadyCloudSynchronizationViewModel>();
            
            // HandleUpdatedEvents reports the event count through this callback, which becomes the
            // dialog's maximum; e.g. 12 cached events give a 0-of-12 bar.
            Action<Int32> startedCallBack = (int count) => new Task(() =>
            {
                InUIthread((w) => GlobalProgressIndicationDialog.Instance.Reset(count));
            }).Start();
            
            Action appliedCallBack = () => new Task(() =>
            {
                InUIthread((w) => GlobalProgressIndicationDialog.Instance.Increase());
            }).Start();
            
            try
            {
                GlobalProgressIndicationDialog.Instance.Reset(0);

                // HandleUpdatedEvents runs on a pool thread; if the token is already cancelled
                // before the task starts, the delegate never runs and the continuation still
                // completes.
                var task = Task.Factory
                    .StartNew(() =>
                        ViewModel.HandleUpdatedEvents(
                            showTokenSource.Token, startedCallBack, appliedCallBack), 
                        showTokenSource.Token)
                    .ContinueWith(f => {}, TaskScheduler.FromCurrentSynchronizationContext());

                GlobalProgressIndicationDialog.Instance.ShowDialogWithDelay(showTokenSource);

                await task;
            }
            finally
            {
                GlobalProgressIndicationDialog.Instance.Unlock();
            }
        }

        private void _dataGridOrders_OnGotFocus(object sender, RoutedEventArgs e)
        {
            CloseDateRangeSelection();
        }

        private async void HandleApplyRecipeClicked(object sender, RoutedEventArgs e)
        {
            // The recipe name is the clicked menu item's header text; a click whose header is not
            // a string is ignored.
            var recipeName = (e.OriginalSource as MenuItem)?.Header as string;
            if (recipeName == null)
                return;

            await HandleApplyRecipeClicked(recipeName);
        }

        private async Task HandleApplyRecipeClicked(string recipeName)
        {
            // The view model is read once on the UI thread and captured, so the per-order action
            // uses it without returning to the window.
            var vm = InUIthread(x => x.ViewModel);

            await this.ForEachSelectedOrder<RecipeApplyingViewModel>(
                (index, order, cancelToken, uiWrapper) =>
                {
                    // After cancellation the remaining selected orders are skipped, while orders
                    // already processed keep the recipe.
                    if (cancelToken?.IsCancellationRequested == true)
                        return;

                    vm.ApplyAutomationRecipe(order, recipeName);
                    // Box items are rebuilt after the recipe changes the order, and the null
                    // property name then tells bindings that every property changed.
                    order.UpdateBoxItems(true);
                    order.OnPropertyChanged(null);
                });
        }

        private async void ImportProductsFromOrders_Click(object sender, RoutedEventArgs e)
        {
            var btn = sender as System.Windows.Controls.Button;
            if (btn == null)
                return;

            // The button stays disabled until the import ends, so a second click cannot start
            // another import; the finally block re-enables it even after an error.
            btn.IsEnabled = false;
            try
            {
                await ImportProductsFromOrdersWithDialogAsync();
            }
            finally
            {
                btn.IsEnabled = true;
            }
        }

        public async Task ImportProductsFromOrdersWithDialogAsync()
        {
             var showTokenSource =
                await GlobalProgressIndicationDialog.Instance.LockAsync(ViewModel.ImportProductsProgress);

            try
            {
                GlobalProgressIndicationDialog.Instance.Reset(0);

                var task = ViewModel.ImportProductsFromOrdersAsync(showTokenSource)
                    .ContinueWith(f => { }, TaskScheduler.FromCurrentSynchronizationContext());

                GlobalProgressIndicationDialog.Instance.ShowDialogWithDelay(showTokenSource);

                await task;
            }
            finally
            {
                GlobalProgressIndicationDialog.Instance.Unlock();
            }
        }

        private void ImportProductsCsv_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A CSV import is refused while products are still downloading; the user gets a
                // warning in the console instead.
                if (ProductController.Instance.DownloadingProducts)
                {
                    AddLog("Downloading products ... Please wait.", SeverityLevel.Warn);
                    return;
                }

                var openFileDialog = new OpenFileDialog
                {
                    DefaultExt = ".csv",
                    Filter = @"CSV Files (*.csv)|*.csv|All Files (*.*)|*.*",
                    InitialDirectory = Settings7.Instance.ProductDefaultImportFolder,
                };

                if (openFileDialog.ShowDialog() != true)
                    return;

                var filename = openFileDialog.FileName;
                // The chosen file's folder becomes the next default import folder, even if parsing
                // the file later fails.
                Settings7.Instance.ProductDefaultImportFolder = Path.GetDirectoryName(filename);

                var importWindow = new ImportProductsWindow();
                // The parser is set up before ShowDialog, so the import window opens with the file
                // already loaded; any exception from either goes to the catch below.
                importWindow.ViewModel.InitParser(filename);
                importWindow.ShowDialog();
            }
            catch (Exception ex)
            {
                UIDiagnostic.Error(ex, "There was an error importing the CSV file.");
            }
        }

        private void ExportProductsAsCsv_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new SaveFileDialog
            {
                Title = "Export Products",
                DefaultExt = ".csv",
                Filter = @"CSV Files (*.csv)|*.csv|All Files (*.*)|*.*"
            };

            if (dlg.ShowDialog() != true)
                return;
            try
            {
                // exportInCsv reports failure by returning false; both that and a thrown exception
                // end in the same error line, and only the exception is also logged.
                if (ProductController.Instance.FileService.exportInCsv(
                    Session.CurrentSession.OrganizationId.ToString(), 
                    dlg.FileName))
                {
                    AddLog($"Products were exported in <a href=\"{CoreLinkHandlerBase.getOpenFileLink(dlg.FileName)}\">CSV file</a> successfully.", 
                        SeverityLevel.Warn, foreground: Brushes.DarkGreen);
                }
                else
                {
                    AddErrorLog("Failed to export products.");
                }
            }
            catch (Exception ex)
            {
                ex.Log();
                AddErrorLog("Failed to export products.");
            }
        }
        
        private void ExportReportAsCsv_Click(object sender, RoutedEventArgs e)
        {
            var report = InspectorPanel.ViewModel.SelectedReport;
            // Does nothing when no report is selected or the selected report cannot be exported to
            // CSV.
            if (report == null || !report.IsExportAsCsvSupported)
                return;

            ExportReportAsCsv(report);
        }

        private async void ExportReportAsCsv(ReportViewModel report)
        {
            // The rendered state is checked before the save dialog opens, so the user is not asked
            // for a file name that would not be used.
            if (!report.IsRendered)
            {
                AddLogWithDispatcher("No report to export. Please select your settings and click 'New Report' before exporting to CSV.", SeverityLevel.Warn);
                return;
            }
            
            var dlg = new SaveFileDialog
            {
                Title = "Export Report Data to CSV",
                DefaultExt = ".csv",
                Filter = @"CSV Files (*.csv)|*.csv|All Files (*.*)|*.*"
            };

            if (dlg.ShowDialog() != true)
                return;

            try
            {
                await ExportReportAsCsvWithDialog(dlg.FileName, report);
                AddLogWithDispatcher($"{report.Name} exported to <a href='{$"file://{HttpUtility.UrlPathEncode(dlg.FileName)}"}'>{dlg.FileName}</a>.", SeverityLevel.Warn, foreground: Brushes.Green);
            }
            catch (Exception ex)
            {
                ex.Log();
                AddErrorLogWithDispatcher("Failed to export report.");
            }
        }

        /// <summary>
        /// Shows an indeterminate progress dialog until an already-started task finishes; the token
        /// source from LockAsync is not passed to the task, so the task itself does not observe the
        /// dialog's cancellation.
        /// </summary>
        public async Task PerformActionWithInfinityProgressDialog(
            string title,
            string message,
            Task actionTask)
        {
            var cancellation =
                await GlobalProgressIndicationDialog.Instance.LockAsync(
                    new InfinityProgressViewModel(title, message));

            try
            {
                GlobalProgressIndicationDialog.Instance.Reset(0);

                // The empty continuation makes this method complete normally even when actionTask
                // faults.
                var task = actionTask
                    .ContinueWith(t => { }, TaskScheduler.FromCurrentSynchronizationContext());

                GlobalProgressIndicationDialog.Instance.ShowDialogWithDelay(cancellation);

                await task;
            }
            finally
            {
                GlobalProgressIndicationDialog.Instance.Unlock();
            }
        }

        private async Task ExportReportAsCsvWithDialog(string selectedFile, ReportViewModel report)
        {
            // The export starts before the dialog is locked, so the dialog only waits for a task
            // that is already running.
            var exportTask = report.ExportReportAsCsvAsync(selectedFile);
            await PerformActionWithInfinityProgressDialog(
                "Report Export",
                "Data gathering",
                exportTask);
            // The dialog swallows the export's error; awaiting the export itself passes it on.
            await exportTask;
        }

        /// <summary>
        /// Prepares every order of the folder: no limit and no skip id.
        /// </summary>
        public async Task<IEnumerable<ReadyShipper.Model.Order>> PerformReportPreparationAsync(CompactOrderFolder folder)
            =>  await PerformReportPreparationAsync(folder, null);

        public async Task<IEnumerable<ReadyShipper.Model.Order>> PerformReportPreparationAsync(
            CompactOrderFolder folder,
            Int32? limit,
            Int64? skipIdAndBeforeIt = null)
        {
            // Declared as a variable so that the same delegate can be removed from the caller's
            // folder in the finally block.
            FolderItemsCountChangedEventHandler<ReadyShipper.Model.Order, NativeFilter<ReadyShipper.Model.Order>, ReadyCloudOrderFilter> itemsCountChanged =
                (s, args) => new Task(() =>
                {
                    InUIthread(w => { GlobalProgressIndicationDialog.Instance.Reset(args.ItemsCount); });
                }).Start();
            
            var showTokenSource =
                await GlobalProgressIndicationDialog.Instance.LockAsync<ReportOrdersLoadingViewModel>(folder.Title);

            // Subscribed after LockAsync, so the handler is only attached while this call holds
            // the dialog.
            folder.ItemsCountChanged += itemsCountChanged;
            
            Action increaseProgressValue = () =>
                new Task(() => InUIthread(w => GlobalProgressIndicationDialog.Instance.Increase()))
                    .Start();
            
            try
            {
                // The folder's known count seeds the maximum, or 0 when it is unknown; a later
                // ItemsCountChanged event replaces it.
                GlobalProgressIndicationDialog.Instance.Reset(folder.ItemsCount ?? 0);

                var task = ViewModel
                    .CreateForEachOrderBuilder(folder)
                    .SetLimit(limit)
                    .SetSkipIdAndBeforeIt(skipIdAndBeforeIt)
                    .SetFailedAction((index, f) =>
                    {
                        // The log names the failing index and tells the user to call Init on the
                        // folder; the progress still moves on for the failed order.
                        AddErrorLogWithDispatcher(
                            $"Load Failed at {index}. Call {nameof(ReadyCloudOrderFolder.Init)}() to reinitialize the {folder.Title}.",
                            uiAction: () => GlobalProgressIndicationDialog.Instance.Increase());
                        increaseProgressValue();
                    })
                    .SetAction((index, a, cancelSource) => increaseProgressValue())
                    .SetCancellationTokenSource(showTokenSource)
                    .Run()
                    .ContinueWith(t => { }, TaskScheduler.FromCurrentSynchronizationContext());

                GlobalProgressIndicationDialog.Instance.ShowDialogWithDelay(showTokenSource);

                await task;

                // The limit is passed on to the buffer so that the returned orders match the range
                // that was loaded.
                return OrderBuffer.Instance.GetLoadedOrders(folder, limit);
            }
            finally
            {
                // The folder belongs to the caller and outlives this call, so the handler is
                // removed; otherwise later count changes would reset the shared dialog during
                // other operations.
                folder.ItemsCountChanged -= itemsCountChanged;
                GlobalProgressIndicationDialog.Instance.Unlock();
            }
        }

        public async Task<IEnumerable<ReadyShipper.Model.Order>> PerformReportPreparationForSelection(
            string reportName,
            Func<ReadyShipper.Model.Order, Boolean> shouldIncludeFunc)
        {
            // Keyed by the selection index so that concurrent callbacks can add safely; a
            // duplicate index keeps its first order. The orders are put back in selection order,
            // and the filter is applied lazily when the result is enumerated.
            var orders = new ConcurrentDictionary<Int32, ReadyShipper.Model.Order>();
            await this.ForEachSelectedOrder<ReportOrdersLoadingViewModel>(
                reportName,
                (index, order, cancelToken, uiWrapper) =>
                {
                    // Callbacks arriving after cancellation add nothing, so the result holds only
                    // the orders collected before it.
                    if (cancelToken?.IsCancellationRequested == true)
                        return;
                    
                    orders.TryAdd(index, order);
                });

            return orders.OrderBy(pair => pair.Key).Select(pair => pair.Value).Where(shouldIncludeFunc);
        }

        private void EmulateInvalidAuthorizationMenuItem_OnClick(object sender, RoutedEventArgs e)
        {
            // Without a current session there is nothing to change.
            var session = SessionProvider.getCurrent();
            if (null == session)
                return;

            // The organization's URL is replaced, and the session is then registered again with
            // the same user id and token so that the changed organization becomes current.
            session.getOrganization().setUrl(DBString.of("/api/v2/orgs/59p/"));
            SessionProvider.setCurrent(session.getUserId(), session.getToken(), session.getOrganization());
        }

        public async Task FindAndRemovePackagingDuplicatesAsync()
        {
            // Without a valid session the method returns before any dialog is locked.
            if (!Session.CurrentSession.IsValid)
                return;

            // The continuation has no scheduler and runs whatever the outcome, so the packaging
            // download is restarted through InUIthread even after a failed or cancelled search.
            await FindAndRemovePackagingDuplicatesAsync(Session.CurrentSession.OrganizationId, Session.CurrentSession.Token)
                .ContinueWith((t) => InUIthread(() => ViewModel.StartDownloadFirst100Packagings(false)));
        }

        protected async Task FindAndRemovePackagingDuplicatesAsync(long orgId, string token)
        {
            var showTokenSource =
                await GlobalProgressIndicationDialog.Instance.LockAsync(
                    PackagingController.Instance.DuplicatesSearchProgress);

            try
            {
                GlobalProgressIndicationDialog.Instance.Reset(0);

                // The search receives the dialog's token source, so Cancel in the dialog reaches
                // it; the empty continuation keeps its errors out of this method.
                var task =
                    PackagingController.Instance.FindAndRemoveDuplicatesAsync(orgId, token, showTokenSource)
                        .ContinueWith(t => { }, TaskScheduler.FromCurrentSynchronizationContext());

                GlobalProgressIndicationDialog.Instance.ShowDialogWithDelay(showTokenSource);

                await task;
            }
            finally
            {
                GlobalProgressIndicationDialog.Instance.Unlock();
            }
        }

        private void MenuItem_InsureShield_Click(object sender, RoutedEventArgs e)
        {
            SettingsWindow.Instance.ShowDialogAndGoToInsurance();
        }
        
        private void ProductTable_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Each selected row is mapped to its wrapped product; the resulting list fills both
            // the selected-products list and the details section.
            var details = ProductTable.SelectedItems.Cast<ProductViewModel>()
                .Select(p => p.WrappedValue)
                .ToList();

            // The lists are cleared before being refilled, so a deselected product does not stay
            // in the inspector.
            InspectorViewModel.ProductsSelected.Clear();
            InspectorViewModel.ProductsSelected.AddRange(details);

            InspectorViewModel.ProductDetails.ClearAndAddRange(details);
            // The null property name refreshes every binding of the details section after its
            // items are replaced.
            InspectorViewModel.ProductDetails.OnPropertyChanged(null);
        }

        private async void MessageConsole_OnInsureOrderLinkHandling(object sender, long id)
        {
            // The order id from the console's insurance link is passed on, and the view model
            // handles the request.
            await ViewModel.RequestOrderInsuranceAsync(id);
        }
    }
}
