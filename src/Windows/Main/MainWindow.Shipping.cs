using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using com.nortetor.cordage.config;
using com.nortetor.cordage.genie;
using com.nortetor.cordage.printing;
using com.nortetor.cordage.shipping;
using com.nortetor.orders;
using Gecko;
using ReadyShipper.Commands;
using ReadyShipper.Constants;
using ReadyShipper.Controllers;
using ReadyShipper.Cordage.Settings;
using ReadyShipper.Enumerators;
using ReadyShipper.Model;
using ReadyShipper.Printing;
using ReadyShipper.ViewModels.DeleteOrders;
using ReadyShipper.ViewModels.Dialogs.Progress;
using ReadyShipper.ViewModels.Main;
using ReadyShipper.ViewModels.Reports;
using ReadyShipper.Windows.Dialogs.DeleteOrders;
using ReadyShipper.Windows.Dialogs.Progress;
using ReadyShipper.Windows.Dialogs.VoidConfirmationPB;
using ReadyShipper.Windows.Shipping;

namespace ReadyShipper.Windows.Main
{
    /// <summary>
    /// The main window's shipping jobs: shipping, voiding with force, printing, ZPL and PDF
    /// labels, the Make Label window, deleting orders and the reports, with the subscribers of the
    /// shipment, void and print events.
    /// </summary>
    public partial class MainWindow : ISelectPrinterHandler
    {
        #region Commands

        public static readonly MainRelayCommand ShipCommand = new MainRelayCommand(async w => await w.ShipSelectedOrdersAsync(), CanShip);
        public static readonly MainRelayCommand ForceVoidCommand = new MainRelayCommand(w => w.VoidOrderList(true), CanForceVoid);
        public static readonly MainRelayCommand PrintLabelsCommand = new MainRelayCommand(async w => await w.PrintSelectedOrdersAsync(), HasSelectedOrders);
        public static readonly MainRelayCommand SendZplCommand = new MainRelayCommand(async w => await w.SendZplOfSelectedOrdersAsync(), HasSelectedOrders);
        public static readonly MainRelayCommand ExportLabelsToPdfCommand = new MainRelayCommand(async w => await w.ExportSelectedOrdersToPdfAsync(), HasSelectedOrders);
        public static readonly MainRelayCommand PrintSetupCommand = new MainRelayCommand(async w => await w.ViewModel.PrintWorker.PrintSetupAsync());
        public static readonly MainRelayCommand MakeLabelCommand = new MainRelayCommand(w => w.ShowMakeLabelWindow());
        public static readonly MainRelayCommand DeleteOrdersCommand = new MainRelayCommand(w => w.DeleteSelectedOrders(), HasSelectedOrders);

        #endregion

        private readonly OrderShipmentController _shipmentController = new OrderShipmentController();
        private PdfExporter _pdfExporter;
        private GeckoWebBrowser _reportBrowser;
        private List<ReportViewModel> _reports;

        /// <summary>
        /// The pick report, the packing slip and the shipped manifest, in the order the Reports
        /// menu shows them; created on first use.
        /// </summary>
        public List<ReportViewModel> Reports
        {
            get
            {
                if (_reports != null)
                {
                    return _reports;
                }

                _reports = new List<ReportViewModel>
                {
                    new PickReportViewModel(ViewModel),
                    new PackingSlipReportViewModel(ViewModel),
                    new ShipManifestViewModel(ViewModel)
                };
                foreach (var report in _reports)
                {
                    report.TemplateNotFound += r => AddErrorLogWithDispatcher($"The {r.Name} form was not found.");
                    report.PdfExported += (r, path) => AddLogWithDispatcher($"{r.Name} exported to <a href='file://{path}'>{path}</a>.", SeverityLevel.Warn, null, Brushes.Green);
                }

                return _reports;
            }
        }

        /// <summary>
        /// Joins the shipping jobs to the engine and the window: the engine's callbacks, the print
        /// worker's settings and printer choice, the reports and the event subscribers.
        /// </summary>
        private void InitShipping()
        {
            var printWorker = ViewModel.PrintWorker;
            printWorker.Settings.Init();
            printWorker.SelectPrinterHandler = this;
            printWorker.PrintingFailed += message => AddErrorLogWithDispatcher(message);
            printWorker.PrintingActivityChanged += (isActive, orderNumber, isSample) =>
            {
                if (!isSample)
                {
                    ShowProgressPanel(isActive, ProgressType.Printing, $"Printing {orderNumber} ...");
                }
            };
            _pdfExporter = new PdfExporter(printWorker);

            OrderOperationProvider.getInstance().setOrderOperation(new OrderOperationAdapter(_shipmentController, printWorker));
            HtmlToImageServiceProvider.getInstance().setService(printWorker);

            _shipmentController.Shipping += (s, order) => ShowProgressPanel(true, ProgressType.Shipping, $"Shipping {order.OrderNumber} ...");
            _shipmentController.Shipped += (s, order) => AddLog($"Order {order.OrderNumber} was shipped.", SeverityLevel.Warn, null, Brushes.Green);
            _shipmentController.ShipmentFailed += (s, reason) => AddErrorLog(reason);
            _shipmentController.ShippingOnHoldValidating += ShipmentController_ShippingOnHoldValidating;
            _shipmentController.ShipmentsCompleted += s =>
            {
                ShowProgressPanel(false, ProgressType.Shipping);
                RequestMainGridRefreshing();
            };
            ViewModel.VoidController.VoidValidating += VoidController_VoidValidating;
            ViewModel.CurrentFolderChanged += (s, args) => CloseReport();
        }

        /// <summary>
        /// The engine asks from the shipping thread; the question is put on the UI thread.
        /// </summary>
        private void ShipmentController_ShippingOnHoldValidating(OrderShipmentController sender, Order order, out bool isAllowed)
        {
            isAllowed = InUIthread(w => UIDiagnostic.Ask($"Order {order.OrderNumber} is On Hold. Ship it anyway?", "Order On Hold"));
        }

        /// <summary>
        /// A Pitney Bowes label is voided only after the user confirms it.
        /// </summary>
        private void VoidController_VoidValidating(OrderVoidController sender, Order order, out bool isAllowed)
        {
            isAllowed = Shippers.GetShipVia(order) != ShipVia.PitneyBowes ||
                        InUIthread(w => new VoidConfirmationPBDialog().ShowDialog() == true);
        }

        /// <summary>
        /// The printer the user picks for a ZPL print; null when the choice is cancelled.
        /// </summary>
        string ISelectPrinterHandler.Select()
        {
            return InUIthread(w =>
            {
                using (var dialog = new System.Windows.Forms.PrintDialog())
                {
                    return dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK ? dialog.PrinterSettings.PrinterName : null;
                }
            });
        }

        #region ship

        private static bool CanShip(MainWindow wnd)
        {
            return wnd != null && wnd.ViewModel.Selection.Count > 0 && !wnd._shippingInProgress && !wnd._voidingInProgress;
        }

        /// <summary>
        /// Ships the selected orders one after another and prints the label of each order shipped,
        /// unless automatic printing is off. Cancel stops before the next order.
        /// </summary>
        private async Task ShipSelectedOrdersAsync()
        {
            var folder = ViewModel.Selection.CurrentFolder;
            var uiIndexes = ViewModel.Selection.UIIndexes.ToList();
            if (folder == null || uiIndexes.Count == 0)
            {
                return;
            }

            if (_shippingInProgress)
            {
                AddErrorLog("Shipping already in progress. Please wait.");
                return;
            }

            _shippingInProgress = true;
            var batchId = ViewModel.PrintWorker.GetNewBatchId();
            var autoPrint = !PreferencesProvider.getPreferences().noAutoPrint();
            try
            {
                BeginOperation();
                _shipmentController.RaiseShipmentsStartedEvent();

                await ViewModel.CreateForEachOrderBuilder(folder)
                    .UseUiIndexes(uiIndexes)
                    .Throttle(1)
                    .SetActionAsync(async (index, order, cancelSource) =>
                    {
                        var wasShipped = order.Shipped;
                        if (IsGenieOrder(order))
                        {
                            await ShipWithGenieAsync(order);
                        }
                        else
                        {
                            _shipmentController.PerformOrderShipping(order);
                        }

                        if (autoPrint && !wasShipped && order.Shipped)
                        {
                            await PrintOrderAsync(order, batchId);
                        }
                    })
                    .SetCancellationTokenSource(_shippingTokenSource = new CancellationTokenSource())
                    .Run();
            }
            finally
            {
                _shipmentController.RaiseShipmentsCompletedEvent();
                _shippingInProgress = false;
                EndOperation();
            }
        }

        /// <summary>
        /// Orders whose ship type lets the Genie pick the service by rate or transit days.
        /// </summary>
        private static bool IsGenieOrder(Order order)
        {
            var shipType = CoreOrderService.getEffectiveShipType(order.CordageOrder).safeToString();
            return GenieShipType.ALL.Any(type => type.getName() == shipType);
        }

        /// <summary>
        /// Ships a Genie order with the Genie dialog shown, listing the carriers with accounts
        /// that the Genie Shipping settings page leaves switched on; its Cancel stops the
        /// shipping run.
        /// </summary>
        private async Task ShipWithGenieAsync(Order order)
        {
            var carrier = CoreOrderService.getEffectiveShipVia(order.CordageOrder).safeToString();
            var switchedOff = Settings7.Instance.GenieDisabledShippers;
            var carriers = Shippers.GetDefaultCompanies(DefaultShipFrom.Instance.GetCountry()).Values
                .Where(name => Shippers.HasAnyAccounts(name) && !switchedOff.Contains(name))
                .ToList();
            var dialog = InUIthread(w => GenieShippingDialog.Instance);
            var tokenSource = await InUIthread(w => dialog.LockAsync(order.ReadyCloudId, carriers));
            try
            {
                // Enables Cancel again after an earlier run was cancelled.
                InUIthread(w => dialog.Reset(order.ReadyCloudId, carriers));
                using (tokenSource.Token.Register(CancelShipment))
                {
                    InUIthread(w => dialog.ShowDialogWithDelay(tokenSource));
                    _shipmentController.PerformOrderShipping(order);
                    InUIthread(w => dialog.ChangeStatus(carrier, order.Shipped));
                }
            }
            finally
            {
                // The run is over and CancelShipment is no longer registered: the cancelled token
                // keeps the delayed show from opening the dialog when other carriers stay pending.
                tokenSource.Cancel();
                InUIthread(w =>
                {
                    dialog.Hide();
                    dialog.Unlock();
                });
            }
        }

        #endregion

        #region force void

        private static bool CanForceVoid(MainWindow wnd)
        {
            return wnd != null && wnd.InspectorViewModel.Orders.Any() && !wnd._shippingInProgress && !wnd._voidingInProgress;
        }

        #endregion

        #region print

        private static bool HasSelectedOrders(MainWindow wnd)
        {
            return wnd != null && wnd.ViewModel.Selection.Count > 0;
        }

        /// <summary>
        /// Prints the order's labels: straight to the printer in ZPL when its carrier made ZPL
        /// labels, else with its label form; returns once printed, failed or cancelled.
        /// </summary>
        private async Task PrintOrderAsync(Order order, long batchId)
        {
            var printWorker = ViewModel.PrintWorker;
            if (printWorker.HasAnyZplLabel(order))
            {
                await printWorker.EnqueueDirectSendAndWaitAsync(order, batchId, true);
                return;
            }

            var form = printWorker.GetSelectedForm(order.CordageOrder);
            if (form == null)
            {
                AddErrorLogWithDispatcher($"Order {order.OrderNumber} was not printed: there is no label form.");
                return;
            }

            await printWorker.EnqueuePrintAndWaitAsync(order, batchId, true, form);
        }

        /// <summary>
        /// Prints (again) the labels of the selected orders, as one batch.
        /// </summary>
        private async Task PrintSelectedOrdersAsync()
        {
            var batchId = ViewModel.PrintWorker.GetNewBatchId();
            await this.ForEachSelectedOrder<ProgressIndicationViewModel>("Printing Labels",
                (index, order, cancelToken, uiWrapper) =>
                {
                    if (cancelToken?.IsCancellationRequested == true)
                        return;

                    // Queued in selection order; the print worker prints them one by one.
                    _ = PrintOrderAsync(order, batchId);
                }, 1);
        }

        /// <summary>
        /// Sends the ZPL labels of the selected orders to a printer the user picks once for the
        /// whole batch.
        /// </summary>
        private async Task SendZplOfSelectedOrdersAsync()
        {
            var batchId = ViewModel.PrintWorker.GetNewBatchId();
            var isFirst = true;
            await this.ForEachSelectedOrder<ProgressIndicationViewModel>("Sending ZPL Labels",
                (index, order, cancelToken, uiWrapper) =>
                {
                    if (cancelToken?.IsCancellationRequested == true)
                        return;

                    // Only the first order asks for the printer; the rest go to the same one.
                    _ = ViewModel.PrintWorker.EnqueueDirectSendAndWaitAsync(order, batchId, !isFirst);
                    isFirst = false;
                }, 1);
        }

        /// <summary>
        /// Exports the labels of the selected orders to PDF: one order to a file the user names,
        /// several into a folder the user picks.
        /// </summary>
        private async Task ExportSelectedOrdersToPdfAsync()
        {
            var orders = new ConcurrentDictionary<int, Order>();
            await this.ForEachSelectedOrder<ProgressIndicationViewModel>("Exporting Labels",
                (index, order, cancelToken, uiWrapper) =>
                {
                    if (cancelToken?.IsCancellationRequested == true)
                        return;

                    orders.TryAdd(index, order);
                });

            var ordersSorted = orders.OrderBy(pair => pair.Key).Select(pair => pair.Value).ToList();
            if (ordersSorted.Count == 1)
            {
                _pdfExporter.ExportOrder(ordersSorted[0]);
            }
            else if (ordersSorted.Count > 1)
            {
                _pdfExporter.ExportOrders(ordersSorted);
            }
        }

        #endregion

        #region make label

        private void ShowMakeLabelWindow()
        {
            MakeLabelWindow.Instance.Show();
            MakeLabelWindow.Instance.Activate();
        }

        #endregion

        #region delete

        /// <summary>
        /// Asks, then deletes the selected orders with a progress dialog that can cancel.
        /// </summary>
        private void DeleteSelectedOrders()
        {
            var count = ViewModel.Selection.Count;
            if (count == 0 || new DeleteOrdersDialog(count).ShowDialog() != true)
            {
                return;
            }

            var progressDialog = new ProgressBarDialog(new DeleteOrdersProgressViewModel { Owner = ViewModel });
            progressDialog.Start();
            progressDialog.ShowDialog();
        }

        #endregion

        #region reports

        /// <summary>
        /// Shows the report in the report browser, with its options in the inspector.
        /// </summary>
        private void ShowReport(ReportViewModel report)
        {
            if (_reportBrowser == null)
            {
                _reportBrowser = new GeckoWebBrowser();
                ReportBrowserHost.Child = _reportBrowser;
            }

            report.ReportBrowser = _reportBrowser;
            ViewModel.InspectorMode = InspectorMode.Report;
            InspectorViewModel.SelectedReport = report;
        }

        private void MenuItem_Report_OnClick(object sender, RoutedEventArgs e)
        {
            if ((e.OriginalSource as FrameworkElement)?.DataContext is ReportViewModel report)
            {
                ShowReport(report);
            }
        }

        /// <summary>
        /// Back from the report to the orders of the current folder.
        /// </summary>
        private void CloseReport()
        {
            if (ViewModel.InspectorMode == InspectorMode.Report)
            {
                ViewModel.InspectorMode = InspectorMode.Custom;
            }
        }

        private void _closeReportButton_Click(object sender, RoutedEventArgs e)
        {
            CloseReport();
        }

        private async void _printReportButton_Click(object sender, RoutedEventArgs e)
        {
            await (InspectorViewModel.SelectedReport?.PrintAsync() ?? Task.CompletedTask);
        }

        #endregion
    }
}
