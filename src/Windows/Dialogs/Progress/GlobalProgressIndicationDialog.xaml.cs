/*
 * Provides one shared progress window that operations take turns using. A caller awaits LockAsync
 * to get exclusive use; that call installs a progress view model, centres the window and returns a
 * token source. The caller then reports progress through Reset, Increase and SetTo. Unlock cancels
 * the run, hides the window and lets the next waiting caller in. Closing the window becomes a
 * confirmed cancel request instead of a real close, so the single instance can be reused.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using ReadyShipper.Utils;
using ReadyShipper.ViewModels.Dialogs.Progress;

namespace ReadyShipper.Windows.Dialogs.Progress
{
    /// <summary>
    ///     Interaction logic for GlobalProgressIndicationDialog.xaml
    /// </summary>
    public partial class GlobalProgressIndicationDialog
    {
        private static GlobalProgressIndicationDialog _instance;
        public static GlobalProgressIndicationDialog Instance => _instance ?? (_instance = new GlobalProgressIndicationDialog());

        public ProgressIndicationViewModel ViewModel => (this.DataContext as ProgressIndicationViewModel).CheckNotNull();

        public bool DoNotShowDialog { get; set; } = false;

        /// <summary>
        /// The count is one. Each LockAsync holds the semaphore until the matching Unlock, so a
        /// lock never followed by Unlock leaves every later caller waiting.
        /// </summary>
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1);
        public GlobalProgressIndicationDialog()
        {
            InitializeComponent();
            Closing += LoadOrdersDialog_Closing;
        }

        public async Task<CancellationTokenSource> LockAsync<T>() where T : ProgressIndicationViewModel
        {
            return await LockAsync<T>(null, null);
        }
        public async Task<CancellationTokenSource> LockAsync<T>(T indication) where T : ProgressIndicationViewModel
        {
            return await LockAsync<T>(null, indication);
        }
        public async Task<CancellationTokenSource> LockAsync<T>(string title) where T : ProgressIndicationViewModel
        {
            return await LockAsync<T>(title, null);
        }

        private async Task<CancellationTokenSource> LockAsync<T>(string title, T indication) where T : ProgressIndicationViewModel
        {
            await _semaphore.WaitAsync();
            // Without a given indication, a fresh T is made through its parameterless constructor.
            // A blank title keeps the view model's own title.
            var viewModel = indication ?? Activator.CreateInstance<T>();
            if (!string.IsNullOrWhiteSpace(title))
            {
                viewModel.SetTitle(title);
            }
            DataContext = viewModel;
            Width = ((ProgressIndicationViewModel) DataContext)?.Width ?? 681;
            // Centres the window on the primary screen. For example, screen width 1920 and Width
            // 681 give Left 960 - 340.5 = 619.5.
            Left = (SystemParameters.PrimaryScreenWidth / 2) - (Width / 2);
            Top = (SystemParameters.PrimaryScreenHeight / 2) - (Height / 2);
            // The caller watches the returned token source for cancellation and passes it to
            // ShowDialogWithDelay.
            return ViewModel.GenerateNewCancellationTokenSource();
        }
        public void Unlock()
        {
            // The run is over: its token is cancelled so a delayed show does not happen, and a
            // shown dialog goes away.
            ViewModel.Cancel();
            Hide();
            _semaphore.Release();
        }

        public void ShowDialogWithDelay(CancellationTokenSource tokenSource)
        {
            // Waits 100 ms on a worker, then checks on the caller's synchronization context, so
            // this must be called from the UI thread. Runs that are already cancelled, at 90
            // percent or more, or marked DoNotShowDialog never show the window.
            Task.Factory.StartNew(() => Thread.Sleep(100))
                .ContinueWith((t) =>
                {
                    if (!tokenSource.IsCancellationRequested && !DoNotShowDialog && Visibility != Visibility.Visible && ViewModel.Percent < 90)
                    {
                        // ShowDialog blocks this continuation until Unlock hides the window.
                        ShowDialog();
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void LoadOrdersDialog_Closing(object sender, CancelEventArgs e)
        {
            // Close is always refused; the window is only ever hidden.
            e.Cancel = true;
            CancelProcess();
        }

        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            CancelProcess();
        }

        private void CancelProcess()
        {
            // The button stays disabled while confirmation is asked and after a confirmed cancel;
            // Reset enables it again for the next run.
            BtnCancel.IsEnabled = false;
            if (!ViewModel.IsCancellationConfirmed())
            {
                BtnCancel.IsEnabled = true;
                return;
            }
            ViewModel.Cancel();
        }

        public void Reset(long count)
        {
            BtnCancel.IsEnabled = true;
            ViewModel.Reset(count);
        }

        public void Increase()
        {
            ViewModel.Increase();
        }

        public void Increase(long delta)
        {
            ViewModel.Increase(delta);
        }

        public void SetTo(long loadedCount)
        {
            ViewModel.SetTo(loadedCount);
        }
    }
}
