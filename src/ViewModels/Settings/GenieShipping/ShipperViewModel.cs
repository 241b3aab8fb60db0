/*
 * Models one shipper and its services and links their availability flags both ways. Setting the
 * shipper's flag copies it to every service. A change to any service's flag sets the shipper's
 * flag to whether at least one service is available. The shipper also counts as dirty when any of
 * its services is dirty.
 */
using System.ComponentModel;
using System.Linq;
using ReadyShipper.Annotations;
using ReadyShipper.Utils.Collections;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.ViewModels.Settings.GenieShipping
{
    public class ShipperViewModel : PropertyNotifier
    {
        public string ShipName { get; }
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

        public BulkObservableCollection<ShipperServiceViewModel> Services { get; } = new BulkObservableCollection<ShipperServiceViewModel>();
        public bool HasAnyAccounts { get; }
        public override bool IsDirty => base.IsDirty || Services.Any(s => s.IsDirty);

        public ShipperViewModel(string shipName, bool isAvailable, bool hasAnyAccounts)
        {
            ShipName = shipName;
            // A shipper without accounts starts unavailable whatever isAvailable says. This runs
            // before the PropertyChanged subscription, so nothing is copied to services.
            IsAvailable = hasAnyAccounts && isAvailable;
            HasAnyAccounts = hasAnyAccounts;

            Services.ItemPropertyChanged += Services_ItemPropertyChanged;
            PropertyChanged += ShipperViewModel_PropertyChanged;
            ClearDiff();
        }

        private void Services_ItemPropertyChanged(object sender, string propertyName)
        {
            if (propertyName != nameof(ShipperServiceViewModel.IsAvailable))
                return;
            try
            {
                // Detached while recomputing so the new shipper value is not copied back over
                // every service. For example, checking one service while the shipper is off turns
                // the shipper on, and without this every other service would be checked as well.
                PropertyChanged -= ShipperViewModel_PropertyChanged;
                IsAvailable = Services.Any(s => s.IsAvailable);
            }
            finally
            {
                PropertyChanged += ShipperViewModel_PropertyChanged;
            }
        }

        private void ShipperViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            foreach (var service in Services)
                service.IsAvailable = IsAvailable;
        }
    }
}
