/*
 * Holds one shipping service's name and availability flag for a settings screen. The flag raises a
 * change only when its value differs, and the parent ShipperViewModel listens for that change to
 * keep the shipper's own flag in step. ClearDiff runs after the constructor's assignment.
 */
using ReadyShipper.Annotations;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.ViewModels.Settings.GenieShipping
{
    public class ShipperServiceViewModel : PropertyNotifier
    {
        public string ServiceName { get; }
        private bool _isAvailable;

        [CanBeDirty]
        public bool IsAvailable
        {
            get => _isAvailable;
            set
            {
                if (_isAvailable == value) return;
                _isAvailable = value;
                OnPropertyChanged();
            }
        }

        public ShipperServiceViewModel(string serviceName, bool isAvailable)
        {
            ServiceName = serviceName;
            IsAvailable = isAvailable;
            ClearDiff();
        }
    }
}
