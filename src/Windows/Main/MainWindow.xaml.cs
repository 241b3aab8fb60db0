/*
 * Handles the main window's menu, button, search-box, date-range and orders-grid events. The
 * carrier manifest items download today's shipped orders for given service codes and pass them to
 * the EasyPost API or to background scan-form tasks. Orders are selected by id by loading their
 * virtualized grid rows one at a time, and grid refreshes go through a subject and a lock-guarded
 * flag so only one runs at a time. Column clicks are turned into model-side sorting for all
 * folders or for one folder. On close, background work stops and pending edits are saved behind a
 * progress dialog.
 */
using GongSolutions.Wpf.DragDrop;
using ReactiveUI;
using ReadyShipper.App;
using ReadyShipper.Constants;
using ReadyShipper.Controllers;
using ReadyShipper.Model;
using ReadyShipper.Model.Folders;
using ReadyShipper.UserControls;
using ReadyShipper.UserControls.Inspector;
using ReadyShipper.UserControls.Inspector.Reports;
using ReadyShipper.UserControls.Main;
using ReadyShipper.UserControls.SearchTextBox;
using ReadyShipper.ViewModels;
using ReadyShipper.ViewModels.Folders;
using ReadyShipper.ViewModels.Inspector;
using ReadyShipper.ViewModels.Products;
using ReadyShipper.ViewModels.Reports;
using ReadyShipper.Windows.Dialogs.Progress;
using ReadyShipper.Windows.Settings;
using Sentry;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Threading;

namespace ReadyShipper.Windows.Main
{
    public partial class MainWindow : Window, IComponentConnector, IStyleConnector
    {
        /// <summary>
        /// Disables the clicked button for the whole export so a second click can't start a
        /// parallel one. With no selected report the null-coalescing gives Task.CompletedTask, so
        /// the await finishes at once. The finally re-enables the button even when the export
        /// throws.
        /// </summary>
        private async void _exportReportToPdfButton_Click(object sender, RoutedEventArgs e)
        {
            var btn = sender as Button;

            // Only a Button sender is handled, because the handler needs the button to toggle its
            // enabled state.
            if (btn == null)
                return;

            btn.IsEnabled = false;

            try
            {
                await (InspectorPanel.ViewModel.SelectedReport?.ExportToPdfAsync() ?? Task.CompletedTask);
            }
            finally
            {
                btn.IsEnabled = true;
            }           
        }
        /// <summary>
        /// Disables the menu item, then builds service codes from the ship-from country: three
        /// classes outside Canada, one in Canada. It downloads today's shipped orders for those
        /// codes and asks the active EasyPost account for manifests. Each returned form is logged
        /// as a link. Any exception is logged and reported at Error level, and the finally always
        /// re-enables the item.
        /// </summary>
        private async void MenuItem_EasyPostCreateManifest_Click(object sender, RoutedEventArgs e)
        {
            MiEasyPostManifest.IsEnabled = false;

            try
            {
                var serviceCodes = new List<string>();

                if (!DefaultShipFrom.Instance.IsCanada)
                {
                    serviceCodes.Add(com.nortetor.cordage.easypost.ShipClass.EASYPOST_PRIORITY.getName());
                    serviceCodes.Add(com.nortetor.cordage.easypost.ShipClass.EASYPOST_STANDARD.getName());
                    serviceCodes.Add(com.nortetor.cordage.easypost.ShipClass.EASYPOST_EXPEDITED.getName());
                }
                else
                {
                    serviceCodes.Add(com.nortetor.cordage.easypost.ShipClass.EASYPOST_CANADA.getName());
                }

                // The download receives this source. When it comes back cancelled, the handler
                // returns quietly, with no log line and no API call.
                var cancellation = new CancellationTokenSource();
                var shippedOrders = await DownloadAllDailyShippedOrdersAsync(MiEasyPostManifest.Header.ToString(), serviceCodes, cancellation);
                if (cancellation.IsCancellationRequested)
                {
                    return;
                }

                // An empty download is reported and stops here, so the manifest API is never
                // called with no orders.
                if (shippedOrders.Count == 0)
                {
                    AddLogWithDispatcher("No shipped orders to generate manifest form.");
                    return;
                }

                // The ship module is cast to ShippingModule to read its active account, and that
                // account is cast to EasyPostAccount. Orders go in as a Java list of their
                // underlying order objects, and the result comes back as a native list of
                // ScanForm. For example, two returned forms give two log lines.
                var scanForms = new com.nortetor.cordage.easypost.ws.EasyPostApi((com.nortetor.cordage.easypost.EasyPostAccount)((com.nortetor.cordage.plugins.ShippingModule)ReadyShipperApplication.CoreShipService.getEasyPostShipModule()).getActiveAccount())
                    .createManifest(shippedOrders.ToJavaList(o => o.CordageOrder)).ToNativeList<com.easypost.model.ScanForm>();

                if (scanForms.Count == 0)
                {
                    AddLogWithDispatcher("Failed to generate manifest form.");
                    return;
                }

                scanForms.ForEach(f => AddLogWithDispatcher($"Generated a <a href=\"{f.getFormUrl()}\">Manifest Form</a>"));
            }
            catch (Exception exc)
            {
                exc.Log();
                AddLogWithDispatcher("Failed to generate EasyPost manifest form.", SeverityLevel.Error);
            }
            finally
            {
                MiEasyPostManifest.IsEnabled = true;
            }
        }
        /// <summary>
        /// Same flow as the EasyPost item, but with the single code "Endicia". The downloaded
        /// orders are wrapped in a local provider and handed to the background scan-form task, so
        /// the task works from this list. The menu item is re-enabled in the finally once the task
        /// has been started.
        /// </summary>
        private async void MenuItem_EndiciaCreateManifest_Click(object sender, RoutedEventArgs e)
        {
            MiEndiciaManifest.IsEnabled = false;

            try
            {
                var cancellation = new CancellationTokenSource();
                var shippedOrders = await DownloadAllDailyShippedOrdersAsync(MiEndiciaManifest.Header.ToString(), "Endicia", cancellation);
                if (cancellation.IsCancellationRequested)
                {
                    return;
                }

                new com.nortetor.cordage.endicia.GenerateEndiciaScanFormTask(ReadyShipperApplication.CoreShipService.getEndiciaModule()
                    , new com.nortetor.cordage.shipping.LocalDailyShippedOrdersProvider(shippedOrders.ToJavaList(o => o.CordageOrder))).asBackgroundTask().start();
            }
            finally
            {
                MiEndiciaManifest.IsEnabled = true;
            }
        }
        /// <summary>
        /// Same flow as the Endicia item, with the code "Stamps.com" and the Stamps ship module.
        /// </summary>
        private async void MenuItem_StampsCreateManifest_Click(object sender, RoutedEventArgs e)
        {
            MiStampsComManifest.IsEnabled = false;

            try
            {
                var cancellation = new CancellationTokenSource();
                var shippedOrders = await DownloadAllDailyShippedOrdersAsync(MiStampsComManifest.Header.ToString(), "Stamps.com", cancellation);
                if (cancellation.IsCancellationRequested)
                {
                    return;
                }

                new com.nortetor.cordage.stamps.StampsGenerateScanFormTask(ReadyShipperApplication.CoreShipService.getStampsShipModule()
                    , new com.nortetor.cordage.shipping.LocalDailyShippedOrdersProvider(shippedOrders.ToJavaList(o => o.CordageOrder))).asBackgroundTask().start();
            }
            finally
            {
                MiStampsComManifest.IsEnabled = true;
            }
        }
        /// <summary>
        /// Only the first order in the inspector is validated. An empty inspector does nothing.
        /// </summary>
        private void MenuItem_FedExValidationShipment_Click(object sender, RoutedEventArgs e)
        {
            var order = InspectorViewModel.Orders.FirstOrDefault();
            if (order == null)
            {
                return;
            }

            new com.nortetor.cordage.fedex.ws.ValidateShipmentTask(ReadyShipperApplication.CoreShipService.getFedExShipModule(), order.CordageOrder.getTrueIdLong()).asBackgroundTask().start();
        }
        /// <summary>
        /// The task's module is set through an object initializer before it is started in the
        /// background.
        /// </summary>
        private void MenuItem_FedExVersionCapture_Click(object sender, RoutedEventArgs e)
        {
            new com.nortetor.cordage.fedex.VersionCaptureTask
            {
                module = ReadyShipperApplication.CoreShipService.getFedExShipModule()
            }.asBackgroundTask().start();
        }
        /// <summary>
        /// Passes the ReadyCloud ids of every order in the inspector, which may be an empty array.
        /// </summary>
        private void MenuItem_ExportDocs_Click(object sender, RoutedEventArgs e)
        {
            new com.nortetor.cordage.fedex.ExportExtraDocumentsTask(InspectorViewModel.Orders.Select(p => p.ReadyCloudId).ToArray()).asBackgroundTask().start();
        }
        private void MenuItem_FedExCloseDay_Click(object sender, RoutedEventArgs e)
        {
            new com.nortetor.cordage.fedex.GroundCloseShipDayTask(ReadyShipperApplication.CoreShipService.getFedExShipModule()).asBackgroundTask().start();
        }
        private void MenuItem_FedExReprintReports_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("file://" + ReadyShipperApplication.CoreShipService.getFedExShipModule().getReportsFolder());
            }
            catch (System.ComponentModel.Win32Exception exc)
            {
                UIDiagnostic.Error(exc, "Unable to open FedEx Reports page");
            }
        }
        /// <summary>
        /// PreviewKeyDown fires before the key changes the text. Return pushes the text to the
        /// binding only when it is non-empty. Escape resets the box and pushes the empty value.
        /// Delete and Back schedule a check instead of acting at once.
        /// </summary>
        private void _ordersSearchBox_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return && !string.IsNullOrEmpty(OrdersSearchBox.Text))
            {
                OrdersSearchBox.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
            }
            else if (e.Key == Key.Escape)
            {
                OrdersSearchBox.Reset();
                OrdersSearchBox.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
            }
            else if (e.Key == Key.Delete || e.Key == Key.Back)
            {
                // The length is read before the key is applied. A box that is already empty
                // schedules nothing.
                if (OrdersSearchBox.Text.Length > 0)
                {
                    // Invoke runs the lambda on the UI thread up to the await. The continuation
                    // resumes there after two seconds without blocking input. Example: text "A"
                    // plus Backspace leaves an empty box, and two seconds later it is still empty,
                    // so the search filter is cleared without pressing Return.
                    Dispatcher.Invoke(async () =>
                    {
                        await Task.Delay(2000);
                        if (OrdersSearchBox.Text.Length == 0)
                        {
                            OrdersSearchBox.Reset();
                            OrdersSearchBox.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
                        }
                    });
                }
            }
        }
        /// <summary>
        /// Makes sure a product folder is selected. It then adds three products, numbered 1 to 3,
        /// to the first folder's view-model collection only; they are not saved through
        /// ProductController. If another folder is selected, the products still go to the first
        /// one.
        /// </summary>
        private void _menuItemAddFakeProducts_Click(object sender, RoutedEventArgs e)
        {
            if (ViewModel.SelectedProductFolder == null)
            {
                ViewModel.SelectedProductFolder = ViewModel.ProductTypes.First();
            }

            var productFolder = ViewModel.ProductTypes.First();
            for (int i = 1; i < 4; i++)
            {
                productFolder.Products.Add(new ProductViewModel(GenerateProduct(i)));
            }

            RefreshProductTable();
        }
        private ReadyShipper.Model.Product GenerateProduct(int index)
        {
            var generatedProduct = new ReadyShipper.Model.Product(new com.nortetor.cordage.readycloud.Product());
            generatedProduct.CreatedAt = new Cordage.NativeDBTypes.NativeDBLong(DateTime.Now);
            generatedProduct.Description = $"{index}";
            generatedProduct.PartNumber = $"A{index}{index}{index}{index}{index}";
            generatedProduct.PickLocation = $"";
            generatedProduct.Price = new Cordage.NativeDBTypes.NativeDBMoney(com.nortetor.cordage.util.dbtypes.DBMoney.fromString($"{index} USD"));
            generatedProduct.UnitWeight = new Cordage.NativeDBTypes.NativeDBWeight(com.nortetor.cordage.util.dbtypes.DBWeight.of(index, com.nortetor.cordage.util.dbtypes.DBWeight.Unit.KG));
            generatedProduct.Link = $"http://a{index}.com";

            return generatedProduct;
        }
        /// <summary>
        /// Takes the largest integer among the first folder's product descriptions, adds one, and
        /// saves a product built from that number. Descriptions that do not parse are skipped.
        /// Example: descriptions "1", "3" and "x" give 3, so product 4 is saved. An empty folder
        /// gives product 1.
        /// </summary>
        private async void _menuItemGenerateProduct_Click(object sender, RoutedEventArgs e)
        {
            if (ViewModel.SelectedProductFolder == null)
            {
                ViewModel.SelectedProductFolder = ViewModel.ProductTypes.First();
            }


            var index = 0;
            foreach (var product in ViewModel.ProductTypes.First().Products)
            {
                if (int.TryParse(product.Description, out var i) && i != -1)
                {
                    if (index < i)
                    {
                        index = i;
                    }
                }
            }
            index++;
            // Awaited without blocking the UI thread, so the table refresh below sees the new
            // product.
            await ProductController.Instance.SaveAsync(GenerateProduct(index), null);

            RefreshProductTable();
        }
        /// <summary>
        /// Setting ItemsSource to null first forces a rebind even when the folder's collection is
        /// the same instance. With no view model or no selected folder, the table ends up empty.
        /// </summary>
        public void RefreshProductTable()
        {
            ProductTable.ItemsSource = null;
            ProductTable.ItemsSource = ViewModel?.SelectedProductFolder?.Products;
        }
        private void _productFoldersListBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            RefreshProductTable();
        }
        /// <summary>
        /// Switches the product table on, checks the products panel toggle and selects the first
        /// product folder. First requires at least one product type.
        /// </summary>
        private void _menuItemEnableProductTable_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.EnableProductTable = true;
            _buttonProductsPanel.IsChecked = true;
            ViewModel.SelectedProductFolder = ViewModel.ProductTypes.First();
        }
        private void _menuItemDemoProgressDialog(object sender, RoutedEventArgs e)
        {
            // The loaded count is one short of the total, so the modal dialog shows as almost
            // complete until the timer hides it.
            var viewMode = GlobalProgressIndicationDialog.Instance.ViewModel;
            viewMode.Count = 2261;
            viewMode.LoadedCount = 2260;

            // Started before the modal ShowDialog, the timer hides the dialog after 5 seconds on
            // the UI thread, as Unlock does: the shared dialog turns Close into a cancel request.
            Task.Run(() => Task.Delay(TimeSpan.FromSeconds(5)))
                .ContinueWith(t =>
                {
                    InUIthread(w => GlobalProgressIndicationDialog.Instance.Hide());
                });

            GlobalProgressIndicationDialog.Instance.ShowDialog();
        }

        private async void ExportSupportData_OnClick(object sender, RoutedEventArgs e)
        {
            // GetSaveFile runs on the UI thread's scheduler, so the WinForms dialog is created on
            // the UI thread while the handler awaits it. A cancelled dialog gives null and nothing
            // is exported. The export itself then runs on the UI thread.
            var saveFile = await Task<string>.Factory.StartNew(GetSaveFile, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
            if (saveFile != null)
            {
                com.nortetor.cordage.logging.RSLogger.exportAllSupportFiles(Env.LogsDirectory, saveFile);
            }
        }

        private static string GetSaveFile()
        {
            var saveFileDialog = new System.Windows.Forms.SaveFileDialog
            {
                Filter = "Zip Files|*.zip",
                Title = "Save ReadyShipper Support Files",
                FileName = "RSXSupportFiles"
            };
            // Returns the chosen path only when the user confirms with OK, and null otherwise.
            return saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK ? saveFileDialog.FileName : null;
        }

        #region Date Filter Range Logic
        /// <summary>
        /// Both text boxes must parse. If the start date fails, the end date is not parsed and
        /// neither calendar changes. SelectedDate highlights the day, and DisplayDate scrolls the
        /// calendar to that month.
        /// </summary>
        private void AlignGraphicalDatesWithTextDates()
        {
            var sd = StartDate.Text;
            var ed = EndDate.Text;

            if (!DateTime.TryParse(sd, out var startDate) || !DateTime.TryParse(ed, out var endDate))
            {
                return;
            }

            StartDateCalendarSelector.SelectedDate = startDate;
            StartDateCalendarSelector.DisplayDate = startDate;

            EndDateCalendarSelector.SelectedDate = endDate;
            EndDateCalendarSelector.DisplayDate = endDate;
        }

        /// <summary>
        /// The two keys are checked separately: Escape closes the flyout, and Return copies the
        /// typed dates into the calendars.
        /// </summary>
        private void TextRepresentationOfDate_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                CustomDateRangeFlyout.IsOpen = false;
            }

            if (e.Key == Key.Return)
            {
                AlignGraphicalDatesWithTextDates();
            }
        }

        /// <summary>
        /// Any click on the window hides both calendars and closes the custom date-range flyout.
        /// </summary>
        private void MainWindow_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            CloseDateRangeSelection();
        }

        private void CloseDateRangeSelection()
        {
            StartDateCalendarSelector.Visibility = Visibility.Hidden;
            EndDateCalendarSelector.Visibility = Visibility.Hidden;
            if (CustomDateRangeFlyout.IsOpen)
            {
                CustomDateRangeFlyout.IsOpen = false;
            }
        }

        /// <summary>
        /// Preview events tunnel before child controls handle the click, so clicks inside the
        /// inspector panel also close the date-range selection.
        /// </summary>
        private void InspectorPanel_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            MainWindow_OnMouseDown(sender, e);
        }

        /// <summary>
        /// Each date calendar shows only while its own text box takes focus. Both are hidden again
        /// by CloseDateRangeSelection.
        /// </summary>
        private void StartDateTextBox_OnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (StartDateCalendarSelector.Visibility.Equals(Visibility.Hidden))
            {
                StartDateCalendarSelector.Visibility = Visibility.Visible;
            }
        }

        private void EndDateTextBox_OnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (EndDateCalendarSelector.Visibility.Equals(Visibility.Hidden))
            {
                EndDateCalendarSelector.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Releases any element's mouse capture at the start of a calendar click.
        /// </summary>
        private void Calendar_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Mouse.Capture(null);
        }

        /// <summary>
        /// The flyout opens only when Custom is chosen, and any other choice closes it. The null
        /// check skips this when the flyout doesn't exist yet.
        /// </summary>
        private void DateFilterComboBox_DropDownClosed(object sender, EventArgs e)
        {
            if (CustomDateRangeFlyout != null)
            {
                CustomDateRangeFlyout.IsOpen = ViewModel.DateRangeType == Enumerators.DateRangeType.Custom;
            }
        }
        #endregion
        public async Task SelectOrderAsync(ReadyShipper.Model.Order order)
        {
            await SelectOrdersAsync(new List<ReadyShipper.Model.Order> {order});
        }
        /// <summary>
        /// Null orders are dropped before their ids are taken. A null sequence becomes a null list,
        /// which the next overload ignores.
        /// </summary>
        public async Task SelectOrdersAsync(IEnumerable<ReadyShipper.Model.Order> orders)
        {
            await SelectOrdersAsync(orders?.Where(o => o != null).Select(o => o.ReadyCloudId).ToList());
        }
        /// <summary>
        /// A null or empty list leaves the current selection untouched. Otherwise the selection is
        /// cleared, and each id is mapped to its row index in the current folder; ids not in that
        /// folder are skipped. Rows load one after another, and each index is added to the
        /// selection only after its row has loaded.
        /// </summary>
        public async Task SelectOrdersAsync(List<long> orderIds)
        {
            if (!(orderIds?.Any() ?? false))
            {
                return;
            }
            ViewModel.Selection.Clear();

            var folder = ViewModel.Selection.CurrentFolder;
            foreach (var id in orderIds)
            {
                var index = folder.GetUIIndex(id) ?? -1;
                if (index == -1)
                {
                    continue;
                }

                // ReSharper disable once ConvertToLambdaExpression
                await ViewModel.LoadRowAsync(folder, index, i =>
                {
                    // Select the required row
                    ViewModel.Selection.UIIndexes.Add(i);
                }, new CancellationTokenSource());
            }
        }

        /// <summary>
        /// As the virtualized grid realizes a row, its index is requested and loading starts.
        /// UnloadingRow withdraws the request for a row leaving view, so rows scrolled past are not
        /// loaded.
        /// </summary>
        private void _dataGridOrders_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            ViewModel.RequestRowLoading(e.Row.GetIndex());
            ViewModel.StartRowsLoading();
        }
        
        private void _dataGridOrders_UnloadingRow(object sender, DataGridRowEventArgs e)
        {
            ViewModel.RefuseRowLoading(e.Row.GetIndex());
        }

        /// <summary>
        /// Callers never refresh the grid directly. Every request goes to the subject, which
        /// performs it later.
        /// </summary>
        protected void RequestMainGridRefreshing()
        {
            // Performs refreshing asynchronously
            _mainGridResfreshingSubject.SchedulePerforming();
        }
        
        /// <summary>
        /// ReferenceEquals means only the very folder instance shown in the grid can trigger a
        /// refresh.
        /// </summary>
        protected void RequestMainGridRefreshing(CompactOrderFolder target)
        {
            // Ignore a refresh request in case of not-visible orders folder
            if (!ReferenceEquals(target, ViewModel.Selection.CurrentFolder))
            {
                return;
            }

            RequestMainGridRefreshing();
        }

        protected void RequestMainGridRefreshingIfNeeded(CompactOrderFolder target, int index)
        {
            // Avoid the refreshing when the order is not in high probability visible region
            if (!ReferenceEquals(target, ViewModel.Selection.CurrentFolder) || !IsInActivePages(index))
            {
                return;
            }

            RequestMainGridRefreshing();
        }

        /// <summary>
        /// The flag is checked twice: once without the lock for the common case, then inside the
        /// lock before being set, so only one refresh runs at a time. A request that arrives during
        /// a refresh is rescheduled, not dropped. Errors are logged and shown in the log pane, and
        /// the finally clears the flag so later requests can run.
        /// </summary>
        protected async Task PerformMainGridRefreshing()
        {
            // Refreshing is already in action (very rare case)
            if (_isMainGridRefreshing)
            {
                // Grid will be refreshed in next method call
                RequestMainGridRefreshing();
                return;
            }
            lock (_mainGridRefreshingLocker)
            {
                if (_isMainGridRefreshing)
                {
                    RequestMainGridRefreshing();
                    return;
                }

                _isMainGridRefreshing = true;
            }

            try
            {
                await Task.Factory.StartNew(() => InUIthread(() =>
                {
                    // Refresh grids
                    _dataGridOrders.Items.Refresh();

                    // A DataGrid resets all focus to null after refreshing, so the focus is restored here
                    _dataGridOrders.UpdateLayoutAndPersistFocus();
                }));
            }
            catch (System.Exception exc)
            {
                exc.Log("Failed to refresh main grid.");

                AddErrorLogWithDispatcher($"Failed to refresh main grid.\r\n\tReason is {exc.Message}");
            }
            finally {
                _isMainGridRefreshing = false;
            }           
        }

        /// <summary>
        /// Does nothing when the grid has no selection or the click is not on an order row.
        /// Shift-click marks the event handled and selects the range from the first selected order
        /// to the clicked one, replacing the default handling. A plain click on a row that is
        /// already selected passes that row to the grid's Select; a plain click on an unselected
        /// row, or any Ctrl-click, keeps the default behaviour.
        /// </summary>
        private void _dataGridOrders_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var dataGrid = (SyncDataGrid)sender;

            if (_dataGridOrders.SelectedItems.Count == 0)
            {
                return;
            }
            
            var firstOrderViews = dataGrid.SelectedItems[0] as OrderViewModel;
            var secondOrderViews = (dataGrid.ContainerFromElement(e.OriginalSource as DependencyObject) as DataGridRow)?.Item as OrderViewModel;
            if (firstOrderViews == null || secondOrderViews == null)
            {
                return;
            }

            if (!Keyboard.IsKeyDown(Key.LeftShift) && !Keyboard.IsKeyDown(Key.RightShift))
            {
                if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl))
                {
                    if (!dataGrid.SelectedItems.Cast<OrderViewModel>().ToList().Contains(secondOrderViews))
                    {
                        return;
                    }

                    dataGrid.Select(secondOrderViews);
                }

                return;
            }

            e.Handled = true;
            dataGrid.SelectRange(firstOrderViews, secondOrderViews);
        }

        private void OrderViews_OnClick(object sender, RoutedEventArgs e)
        {
            SettingsWindow.Instance.ShowDialogAndGoToOrderViews();
        }

        private void ReadyShipperMainWindow_Closing(object sender, CancelEventArgs e)
        {
            // Background processes stop first, so nothing new is queued while pending changes are
            // counted and saved.
            StopBackgroundProcesses();
            // Edits the updaters still hold are saved, with progress, before the program ends.
            var savingChanges = new ViewModels.ShuttingDown.SavingChangesProgressViewModel();
            // The modal dialog blocks the close until saving finishes, and it is skipped when
            // nothing is pending.
            if (savingChanges.GetCount() > 0)
            {
                var dialog = new ProgressBarDialog(savingChanges);
                dialog.Start();
                dialog.ShowDialog();
            }
            // Only Maximized is kept; a minimized window is stored as Normal.
            Properties.Settings.Default.MainWindowState = WindowState == WindowState.Maximized ? WindowState.Maximized.ToString() : WindowState.Normal.ToString();
        }

        /// <summary>
        /// Removes every product through the product controller.
        /// </summary>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            ProductController.Instance.RemoveAllProducts();
        }

        private void _dataGridOrders_OnSorting(object sender, DataGridSortingEventArgs e)
        {
            // Marking the event handled suppresses the DataGrid's built-in sort, so rows are
            // ordered by the model and not by the view.
            e.Handled = true;

            // Disable sorting for the Virtual folder
            if (ViewModel.Selection.CurrentFolder.CustomContent)
            {
                return;
            }
            
            // Ctrl-click clears the column's arrow and removes sorting, without toggling a
            // direction.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                // https://stackoverflow.com/questions/18156352/how-to-reset-a-sort-on-a-datagrid
                e.Column.SortDirection = null;
                ViewModel.FoldersController.RemoveSorting();

                return;
            }

            // Ascending becomes Descending, and null or Descending becomes Ascending, so the first
            // click on an unsorted column sorts ascending.
            e.Column.SortDirection = e.Column.SortDirection == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending;
            
            // ReSharper disable once PossibleNullReferenceException
            var folder = ViewModel.Selection.CurrentFolder;
            // A null folder or one with common sorting applies the sort through the folders
            // controller. Otherwise only this folder's own filter is sorted.
            if (folder?.CommonSorting ?? true)
            {
                ViewModel.FoldersController.ApplySorting(e.Column.SortMemberPath, e.Column.SortDirection == ListSortDirection.Descending);
                // Do not save the sorting: all sorting will be removed if it is saved
            }
            else
            {
                folder.Filter.RC.ApplySorting(e.Column.SortMemberPath, e.Column.SortDirection == ListSortDirection.Descending);
            }
        }
        
        /// <summary>
        /// It is necessary to refresh grid sorting indications after sorting or folder selecting change
        /// </summary>
        private void RefreshGridSortIndications(CompactOrderFolder folder)
        {
            // Redo old sorting
            var allColumns = _dataGridOrders.Columns.ToList();
            // The column is matched by sort member path to the folder's filter. Every other
            // column's arrow is cleared, and if no column matches, all arrows end up cleared.
            var sortingColumn = allColumns.FirstOrDefault(p => p.SortMemberPath == folder.Filter.RC.SortMemberPath);
            foreach (var column in allColumns.Where(c => c != sortingColumn))
            {
                column.SortDirection = null;
            }

            if (sortingColumn != null)
            {
                // The matched column's arrow follows the folder's stored direction.
                sortingColumn.SortDirection = folder.Filter.RC.IsDescendingDirection ? ListSortDirection.Descending : ListSortDirection.Ascending;
            }
        }
    }
}
