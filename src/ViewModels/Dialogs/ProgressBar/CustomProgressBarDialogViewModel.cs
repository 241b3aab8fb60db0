using System.Collections.Generic;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.ViewModels.Dialogs.ProgressBar
{
    /// <summary>
    /// Base of a job shown in the progress bar dialog: the job counts its items in Count and
    /// ProcessedCount, and raises Completed with the ids it processed when it ends.
    /// </summary>
    public abstract class CustomProgressBarDialogViewModel : PropertyNotifier
    {
        private int _count;
        private int _processedCount;

        public abstract string Title { get; }
        public abstract string Caption { get; }

        public event CompletedEventHandler Completed;

        public int Count
        {
            get => _count;
            set
            {
                if (_count == value) return;
                _count = value;
                OnPropertyChanged(nameof(Percent));
                OnPropertyChanged(nameof(Caption));
                OnPropertyChanged(nameof(Count));
            }
        }

        public int ProcessedCount
        {
            get => _processedCount;
            set
            {
                if (_processedCount == value) return;
                _processedCount = value;
                OnPropertyChanged(nameof(Percent));
                OnPropertyChanged(nameof(ProcessedCount));
            }
        }

        /// <summary>
        /// 0 to 100; nothing to process gives 0.
        /// </summary>
        public int Percent => Count <= 0 ? 0 : System.Math.Min(100, ProcessedCount * 100 / Count);

        public abstract void Start();

        public abstract void Cancel();

        /// <summary>
        /// A job that loses nothing when stopped is cancelled without asking.
        /// </summary>
        public virtual bool IsCancellationConfirmed()
        {
            return true;
        }

        protected void RaiseCompletedEvent(List<long> processedIds)
        {
            Completed?.Invoke(processedIds);
        }
    }
}
