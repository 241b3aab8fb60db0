using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ReadyShipper.Builders;
using ReadyShipper.Model.Buffers;
using ReadyShipper.ReadyCloud;
using ReadyShipper.ViewModels.Dialogs.ProgressBar;
using ReadyShipper.ViewModels.Main;

namespace ReadyShipper.ViewModels.DeleteOrders
{
    public class DeleteOrdersProgressViewModel : CustomProgressBarDialogViewModel, IMainWindowViewModelChild
    {
        public override string Title => "Deleting Orders";
        public override string Caption => $"Deleting {Count} orders.";

        private Task _task;
        CancellationTokenSource _cancelTaskToken;

        private MainWindowViewModel _owner;
        public MainWindowViewModel Owner
        {
            get => _owner;
            set
            {
                if (Equals(_owner, value)) return;
                _owner = value;
                OnPropertyChanged();
            }
        }

        private List<long> _deletedOrders = new List<long>();

        public DeleteOrdersProgressViewModel()
        {
            Completed += DeleteOrdersProgressViewModel_Completed;
        }

        private void DeleteOrdersProgressViewModel_Completed(List<long> processedOrderIds)
        {
            Owner?.Selection.Clear();
            Owner?.ForceRemoveRange(processedOrderIds);
        }

        public override void Start()
        {
            // An earlier run is cancelled, and Clear resets the processed count, the token and the
            // deleted ids, so a restart never carries over ids from an earlier run.
            Cancel();
            Clear();
            Count = Owner?.Selection.Count ?? 0;
            _cancelTaskToken = new CancellationTokenSource();
            // The delete loop runs off the UI thread, and Completed is raised on the starting
            // (UI) thread whether the run finished, faulted or was cancelled, with whatever ids
            // were deleted by then.
            _task = Task.Factory.StartNew(() =>
                DeleteOrdersAsync(_cancelTaskToken).Wait()).ContinueWith(t => RaiseCompletedEvent(_deletedOrders), TaskScheduler.FromCurrentSynchronizationContext());
        }

        public override void Cancel()
        {
            // A null token counts as already cancelled, so calling Cancel before Start does
            // nothing. The ids deleted so far are kept for Completed.
            if(!(_cancelTaskToken?.IsCancellationRequested ?? true)) _cancelTaskToken.Cancel();
        }

        public void Clear()
        {
            ProcessedCount = 0;
            _task = null;
            _cancelTaskToken = null;
            _deletedOrders.Clear();
        }

        protected virtual async Task DeleteOrdersAsync(CancellationTokenSource cancellToken)
        {
            // Lazy page loading is disabled so each selected order is processed from the selection
            // as it stands.
            await Owner?.CreateForEachSelectedItemBuilder()
                .SetActionAsync(async (index, orderId, c) => await DeleteOrderAsync(orderId))
                .SetCancellationTokenSource(cancellToken)
                .DisableLazyPagesLoading()
                .Run();
        }

        private async Task DeleteOrderAsync(long orderId)
        {
            // An order still held in the buffer is deleted through the updater; otherwise the
            // controller deletes it on the server.
            var buffered = OrderBuffer.Instance.GetOrderById(orderId);
            if(buffered != null)
                OrderUpdater.Instance.DeleteImmediately(buffered);
            else
                await OrderController.Instance.DeleteAsync(orderId);
            // The id is recorded only after the delete returns, so a failed delete is not removed
            // from the main window.
            _deletedOrders.Add(orderId);
            ProcessedCount++;
            OnPropertyChanged(nameof(Percent));
            OnPropertyChanged(nameof(ProcessedCount));
        }
    }
}
