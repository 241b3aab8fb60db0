/*
 * Holds bindable progress state for loading orders: total count, loaded count, a derived
 * percentage, and flags for visibility and cancel requests. A one-slot semaphore serialises loads.
 * LockAsync waits for the slot and creates a fresh cancellation source, and Unlock drops it and
 * frees the slot, so every LockAsync must be followed by Unlock. Cancel marks the request and
 * cancels the current source. ShowProgressWithDelay shows the indicator only after about 100 ms.
 * Hide bumps a version counter so that a delayed show started earlier is discarded.
 */
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.ViewModels.Inspector
{
    public class OrdersLoadingInformation : PropertyNotifier
    {
        /// <summary>
        /// Initial count 1 lets only one caller hold the lock; others wait in LockAsync until
        /// Unlock releases it.
        /// </summary>
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1);
        private CancellationTokenSource _cancellationTokenSource;
        private readonly object _showLock = new object();
        /// <summary>
        /// Incremented by Hide; a delayed show compares it with the value captured when it started,
        /// to detect an intervening Hide.
        /// </summary>
        private int _showVersion;

        private bool _isActive;
        private bool _isCancelRequested;
        private int _count;
        private int _loadedCount;

        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                if (_isActive == value)
                    return;
                _isActive = value;
                OnPropertyChanged();
            }
        }

        public bool IsCancelRequested
        {
            get { return _isCancelRequested; }
            private set
            {
                if (_isCancelRequested == value)
                    return;
                _isCancelRequested = value;
                OnPropertyChanged();
            }
        }

        public int Count
        {
            get { return _count; }
            set
            {
                if (_count == value)
                    return;
                _count = value;
                // Percent is computed from Count, so bindings to it are refreshed too.
                OnPropertyChanged(nameof(Percent));
                OnPropertyChanged();
            }
        }

        public int LoadedCount
        {
            get { return _loadedCount; }
            set
            {
                if (_loadedCount == value)
                    return;
                _loadedCount = value;
                OnPropertyChanged(nameof(Percent));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Integer division truncates, for example 1 of 3 loaded gives 33. A Count of 0 yields 0
        /// instead of dividing by zero.
        /// </summary>
        public int Percent => Count != 0 ? LoadedCount * 100 / Count : 0;

        public OrdersLoadingInformation()
        {
            // In the designer, sample values are shown: 45 of 100, so 45 percent.
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
                FillViewModelWithTestData();
        }

        public async Task<CancellationTokenSource> LockAsync()
        {
            await _semaphore.WaitAsync();

            // The caller gets the new source so it can pass its token to the load and to
            // ShowProgressWithDelay; Cancel acts on this same source.
            return _cancellationTokenSource = new CancellationTokenSource();
        }

        public void Unlock()
        {
            _cancellationTokenSource = null;

            _semaphore.Release();
        }

        /// <summary>
        /// Resets only the displayed state and the cancel flag; the semaphore and cancellation
        /// source are untouched.
        /// </summary>
        public void Reset(int count)
        {
            IsActive = false;
            IsCancelRequested = false;
            Count = count;
            LoadedCount = 0;
        }

        public void Increase()
        {
            LoadedCount++;
        }


        private void FillViewModelWithTestData()
        {
            IsActive = true;
            Count = 100;
            LoadedCount = 45;
            OnPropertyChanged(nameof(Percent));
        }

        public void Cancel()
        {
            // Once requested, further Cancel calls do nothing until Reset clears the flag.
            if (IsCancelRequested)
                return;

            IsCancelRequested = true;

            // When no load holds the lock the source is null, so only the flag is set.
            if (_cancellationTokenSource?.IsCancellationRequested == false)
                _cancellationTokenSource?.Cancel();
        }

        public void ShowProgressWithDelay(CancellationTokenSource tokenSource)
        {
            int version;
            // The version is read before the delay, so a Hide during the wait can be detected
            // afterwards.
            lock (_showLock)
                version = _showVersion;
            Task.Factory.StartNew(() => Thread.Sleep(100))
                .ContinueWith(t =>
                {
                    lock (_showLock)
                    {
                        // The indicator is skipped if the load was cancelled, is at least 90
                        // percent done, or Hide ran meanwhile. For example, a Hide at 50 ms raises
                        // the version, so the check at 100 ms returns.
                        if (tokenSource.IsCancellationRequested || Percent >= 90 || version != _showVersion)
                            return;

                        IsActive = true;
                    }
                });
        }

        public void Hide()
        {
            lock (_showLock)
            {
                // Done under the same lock as the delayed check, so a pending show cannot set
                // IsActive back to true after this.
                _showVersion++;
                IsActive = false;
            }
        }
    }
}
