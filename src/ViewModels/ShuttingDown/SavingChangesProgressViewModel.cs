/*
 * Saves changes held by a set of updaters when the app shuts down, showing progress in a dialog.
 * Start cancels any earlier run, sums the updaters' Count values into Count, and runs the saves in
 * parallel off the UI thread. Each updater's per-item callback bumps a shared counter, which a
 * one-second dispatcher timer copies into ProcessedCount. When the work ends, a continuation on
 * the UI thread may prompt about losing changes after a failure, then raises Completed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Effects;
using System.Windows.Media.TextFormatting;
using System.Windows.Threading;
using LoadingIndicators.WPF;
using ReadyShipper.Controllers;
using ReadyShipper.Enumerators;
using ReadyShipper.Model.Addresses;
using ReadyShipper.Model.Buffers;
using ReadyShipper.Model.Folders;
using ReadyShipper.ReadyCloud;
using ReadyShipper.Utils.PropertyNotifiers;
using ReadyShipper.Utils.Updater;
using ReadyShipper.ViewModels.Dialogs.ProgressBar;

namespace ReadyShipper.ViewModels.ShuttingDown
{
    public class SavingChangesProgressViewModel : CustomProgressBarDialogViewModel
    {
        public override string Title => "Shutting Down";
        public override string Caption => $"Saving changes...";

        private CancellationTokenSource _cancelTaskToken;
        /// <summary>
        /// Incremented from worker threads with Interlocked.Increment and copied by the timer tick,
        /// so the displayed ProcessedCount follows it only at tick intervals.
        /// </summary>
        private int _currentProcessedCount;
        private readonly DispatcherTimer _uiUpdaterTimer = new DispatcherTimer();

        public SavingChangesProgressViewModel()
        {
            _uiUpdaterTimer.Interval = new TimeSpan(0, 0, 1);
            _uiUpdaterTimer.Tick += _uiUpdaterTimer_Tick;
        }

        private void _uiUpdaterTimer_Tick(object sender, EventArgs e)
        {
            ProcessedCount = _currentProcessedCount;
            OnPropertyChanged(nameof(Percent));
            OnPropertyChanged(nameof(ProcessedCount));
        }

        /// <summary>
        /// Each call returns a new set, so GetCount and the parallel save each build their own. A
        /// subclass can override it to change what is saved.
        /// </summary>
        public virtual IEnumerable<IUpdater> GetSupportedUpdaters() => new HashSet<IUpdater>()
        {
            OrderUpdater.Instance,
            PackagingUpdater.Instance,
            Controllers.ProductSync.Instance
        };

        public int GetCount() => GetSupportedUpdaters().Sum(updater => updater.Count);

        public override void Start()
        {
            Cancel();
            Clear();
            Count = GetCount();
            _cancelTaskToken = new CancellationTokenSource();
            // Completed is raised with null because this dialog has no id list to return. A failed
            // save is logged and closes the dialog only once the user agrees to lose the changes;
            // otherwise saving starts again.
            Task.Factory.StartNew(() =>
                PerformBatchUrgentSaving(_cancelTaskToken)).ContinueWith(t =>
            {
                // A fault is reported only when the run was not cancelled; success and
                // cancellation go straight to Completed. Declining the prompt restarts the whole
                // save, including a fresh Count and token.
                if (t.IsFaulted && !_cancelTaskToken.IsCancellationRequested)
                {
                    t.Exception.Log("Failed to save changes while shutting down.");
                    if (!IsCancellationConfirmed())
                    {
                        Start();
                        return;
                    }
                }

                RaiseCompletedEvent(null);
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        public override void Cancel()
        {
            // A null token counts as already cancelled, so calling Cancel before the first Start
            // does nothing.
            if (!(_cancelTaskToken?.IsCancellationRequested ?? true)) _cancelTaskToken.Cancel();
        }

        public override bool IsCancellationConfirmed()
        {
            // No is the default button, so pressing Enter keeps the changes and saving continues.
            return MessageBox.Show("Are you sure you want to close and lose unsaved changes?", "ReadyShipper X", 
                       MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.No) == MessageBoxResult.Yes;
        }

        public void Clear()
        {
            ProcessedCount = 0;
        }

        private void PerformBatchUrgentSaving(CancellationTokenSource cancelToken)
        {
            // A token cancelled before the worker begins skips all saving and leaves the counter
            // and timer untouched.
            if (cancelToken.IsCancellationRequested) return;
            _currentProcessedCount = 0;
            _uiUpdaterTimer.Start();
            // Each updater saves on a pool worker and gets the shared token so Cancel can stop it.
            // The timer is stopped only after every updater returns.
            Parallel.ForEach(GetSupportedUpdaters(), (updater) =>
            {
                updater.SaveAllImmediately(cancelToken, () => {Interlocked.Increment(ref _currentProcessedCount);});
            });
            _uiUpdaterTimer.Stop();
        }
    }
}
