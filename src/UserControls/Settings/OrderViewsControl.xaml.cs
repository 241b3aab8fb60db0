/*
 * Code-behind for a settings panel that opens the orders web page, choosing the stage or
 * production address by the application's stage flag, and starts a re-download of all order views.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using ReadyShipper.App;
using ReadyShipper.Windows.Main;

namespace ReadyShipper.UserControls.Settings
{
    /// <summary>
    /// Логика взаимодействия для OrderViewsControl.xaml
    /// </summary>
    public partial class OrderViewsControl : DockPanel
    {
        public OrderViewsControl()
        {
            InitializeComponent();
        }

        private void _buttonOrderViewsLink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any exception from launching the address is caught and passed to
                // UIDiagnostic.Error, so the click handler does not throw.
                Process.Start(ReadyShipperApplication.IsStageMode
                                     ? "https://stage.orders-portal.example/orders/"
                                     : "https://www.orders-portal.example/orders/");
            }
            catch (Exception exception)
            {
                UIDiagnostic.Error(exception);
            }
        }

        /// <summary>
        /// The main window's InUIthread helper passes the window to the lambda, which starts the
        /// download through its view model.
        /// </summary>
        private void _refreshButton_Click(object sender, RoutedEventArgs e)
            => MainWindow.Instance.InUIthread(win => win.ViewModel.OrderViews.StartDownloadAllViews());
    }
}
