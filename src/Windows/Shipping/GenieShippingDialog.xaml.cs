/*
 * One shared dialog shows the per-carrier status of a shipping operation. A caller must first
 * await LockAsync, which lets only one caller in at a time and returns a new cancellation token
 * source. The caller may then call ShowDialogWithDelay, update statuses, and must call Unlock when
 * done. Closing the window becomes a cancellation of the operation.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

using ReadyShipper.ViewModels.Shipping;

namespace ReadyShipper.Windows.Shipping
{
    public partial class GenieShippingDialog
    {
        private static GenieShippingDialog _instance;
        public static GenieShippingDialog Instance
        {
            get { return _instance ?? (_instance = new GenieShippingDialog()); }
        }

        public GenieShippingDialogViewModel ViewModel => (GenieShippingDialogViewModel)DataContext;
        /// <summary>
        /// Initial count of one, so a second LockAsync waits until the current holder calls Unlock.
        /// </summary>
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1);

        private GenieShippingDialog()
        {
            InitializeComponent();
            Closing += GenieShippingWindow_Closing;
        }

        private void GenieShippingWindow_Closing(object sender, CancelEventArgs e)
        {
            // Closing is turned into a cancel, so the window object survives for the next caller.
            e.Cancel = true;
            CancelProcess();
        }

        public async Task<CancellationTokenSource> LockAsync(long orderId, List<string> carrierNames)
        {
            await _semaphore.WaitAsync();

            ViewModel.Reset(orderId, carrierNames);
            return ViewModel.GenerateNewCancellationTokenSource();
        }

        /// <summary>
        /// This overload swaps in the caller's view model as DataContext instead of resetting the
        /// current one.
        /// </summary>
        public async Task<CancellationTokenSource> LockAsync(GenieShippingDialogViewModel viewModel)
        {
            await _semaphore.WaitAsync();

            DataContext = viewModel;
            return ViewModel.GenerateNewCancellationTokenSource();
        }

        public void Unlock()
        {
            _semaphore.Release();
        }

        private void UIElement_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove throws when the left button is no longer pressed, and that exception is
                // ignored here.
                DragMove();
            }
            catch { }
        }

        public void ShowDialogWithDelay(CancellationTokenSource tokenSource)
        {
            // Waits 500 ms on a worker thread, then continues on the UI synchronization context
            // captured when this is called. The dialog is shown only if the token was not
            // cancelled, the window is not already visible, and the view model is not done.
            // ShowDialog blocks that continuation until the dialog closes.
            Task.Factory.StartNew(() => Thread.Sleep(500))                                       // Hack to prevent a short flash of the dialog inside the main window
                .ContinueWith(t =>                                                              // Ensure we're still active before showing the dialog
                {
                    if (!tokenSource.IsCancellationRequested && Visibility != Visibility.Visible && !ViewModel.IsDone)     // Ensure we're still not visible and not canceled. It could have been reset by the dialog control
                    {
                        ShowDialog();
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            CancelProcess();
        }

        private void CancelProcess()
        {
            // Disabling the button means cancel can be requested once. Reset enables it again.
            BtnCancel.IsEnabled = false;
            ViewModel.Cancel();
        }

        public void Reset(long orderId, List<string> carrierNames)
        {
            BtnCancel.IsEnabled = true;
            ViewModel.Reset(orderId, carrierNames);
        }

        public void ChangeStatus(string carrierName, bool? status)
        {
            ViewModel.ChangeStatus(carrierName, status);
        }
    }
}
