using System;
using System.Threading;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.ViewModels.Dialogs.Progress
{
    /// <summary>
    /// State of the shared progress dialog: a title, a caption, how many items are expected and
    /// how many are done. Each lock of the dialog gets a new cancellation source, and Cancel
    /// cancels the current one.
    /// </summary>
    public class ProgressIndicationViewModel : PropertyNotifier
    {
        private string _title;
        private string _caption;
        private long _count;
        private long _loadedCount;
        private CancellationTokenSource _cancellationTokenSource;

        public ProgressIndicationViewModel() : this("Loading", "Loading orders ...")
        {
        }

        public ProgressIndicationViewModel(string title, string caption)
        {
            _title = title;
            _caption = caption;
        }

        public string Title
        {
            get => _title;
            protected set => SetField(ref _title, value);
        }

        public string Caption
        {
            get => _caption;
            protected set => SetField(ref _caption, value);
        }

        /// <summary>
        /// The window width the dialog takes while this view model is shown.
        /// </summary>
        public virtual double Width => 681;

        /// <summary>
        /// An infinite indication shows a running bar without counts.
        /// </summary>
        public virtual bool IsIndeterminate => false;

        public long Count
        {
            get => _count;
            set
            {
                if (SetField(ref _count, value))
                {
                    OnPropertyChanged(nameof(Percent));
                    OnPropertyChanged(nameof(Progress));
                }
            }
        }

        public long LoadedCount
        {
            get => _loadedCount;
            set
            {
                if (SetField(ref _loadedCount, value))
                {
                    OnPropertyChanged(nameof(Percent));
                    OnPropertyChanged(nameof(Progress));
                }
            }
        }

        /// <summary>
        /// 0 to 100; an unknown total (0) gives 0.
        /// </summary>
        public int Percent => Count <= 0 ? 0 : (int)Math.Min(100, LoadedCount * 100 / Count);

        public string Progress => $"{LoadedCount} of {Count}";

        public void SetTitle(string title)
        {
            Title = title;
        }

        public CancellationTokenSource GenerateNewCancellationTokenSource()
        {
            return _cancellationTokenSource = new CancellationTokenSource();
        }

        public virtual void Cancel()
        {
            if (_cancellationTokenSource?.IsCancellationRequested == false)
            {
                _cancellationTokenSource.Cancel();
            }
        }

        /// <summary>
        /// Loading loses nothing when stopped, so it is cancelled without asking.
        /// </summary>
        public virtual bool IsCancellationConfirmed()
        {
            return true;
        }

        public void Reset(long count)
        {
            LoadedCount = 0;
            Count = count;
        }

        public void Increase()
        {
            Increase(1);
        }

        public void Increase(long delta)
        {
            LoadedCount += delta;
        }

        public void SetTo(long loadedCount)
        {
            LoadedCount = loadedCount;
        }
    }
}
