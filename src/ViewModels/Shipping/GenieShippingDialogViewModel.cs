using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.ViewModels.Shipping
{
    /// <summary>
    /// State of the Genie shipping dialog: the order being shipped and, per carrier the Genie
    /// compares, whether it is still pending (null), succeeded (true) or failed (false). Each lock
    /// of the dialog gets a new cancellation source, and Cancel cancels the current one.
    /// </summary>
    public class GenieShippingDialogViewModel : PropertyNotifier
    {
        private CancellationTokenSource _cancellationTokenSource;
        private long _orderId;

        public class CarrierStatus : PropertyNotifier
        {
            private bool? _status;

            public CarrierStatus(string name)
            {
                Name = name;
            }

            public string Name { get; }

            public bool? Status
            {
                get => _status;
                set => SetField(ref _status, value);
            }
        }

        public long OrderId
        {
            get => _orderId;
            private set => SetField(ref _orderId, value);
        }

        public ObservableCollection<CarrierStatus> Carriers { get; } = new ObservableCollection<CarrierStatus>();

        /// <summary>
        /// Done once every carrier has its answer or the run was cancelled.
        /// </summary>
        public bool IsDone => _cancellationTokenSource?.IsCancellationRequested == true || Carriers.All(c => c.Status != null);

        public void Reset(long orderId, List<string> carrierNames)
        {
            OrderId = orderId;
            Carriers.Clear();
            carrierNames.ForEach(name => Carriers.Add(new CarrierStatus(name)));
            OnPropertyChanged(nameof(IsDone));
        }

        public CancellationTokenSource GenerateNewCancellationTokenSource()
        {
            return _cancellationTokenSource = new CancellationTokenSource();
        }

        public void Cancel()
        {
            if (_cancellationTokenSource?.IsCancellationRequested == false)
            {
                _cancellationTokenSource.Cancel();
            }
            OnPropertyChanged(nameof(IsDone));
        }

        public void ChangeStatus(string carrierName, bool? status)
        {
            var carrier = Carriers.FirstOrDefault(c => c.Name == carrierName);
            if (carrier == null)
            {
                return;
            }

            carrier.Status = status;
            OnPropertyChanged(nameof(IsDone));
        }
    }
}
