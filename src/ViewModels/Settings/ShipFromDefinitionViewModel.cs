using System.Linq;
using ReadyShipper.Cordage.Settings;
using ReadyShipper.Model;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.ViewModels.Settings
{
    /// <summary>
    /// The ship-from addresses kept in the settings, with the one being edited. The default
    /// address is always first and cannot be removed.
    /// </summary>
    public class ShipFromDefinitionViewModel : PropertyNotifier
    {
        private ShipFrom _selectedShipFrom;

        public Settings7ObservableCollection<ShipFrom> ShipFromAddresses => Settings7.Instance.ShipFromAddresses;

        public ShipFrom SelectedShipFrom
        {
            get => _selectedShipFrom;
            set
            {
                if (Equals(_selectedShipFrom, value))
                {
                    return;
                }

                _selectedShipFrom = value;
                OnPropertyChanged(nameof(SelectedShipFrom));
            }
        }

        public ShipFromDefinitionViewModel()
        {
            SelectedShipFrom = ShipFromAddresses.FirstOrDefault();
        }

        public void AddNewShipFrom()
        {
            var shipFrom = new ShipFrom();
            ShipFromAddresses.Add(shipFrom);
            SelectedShipFrom = shipFrom;
        }

        /// <summary>
        /// Returns false when nothing is selected or the default address is selected.
        /// </summary>
        public bool RemoveSelected()
        {
            if (SelectedShipFrom == null || SelectedShipFrom is DefaultShipFrom)
            {
                return false;
            }

            ShipFromAddresses.Remove(SelectedShipFrom);
            SelectedShipFrom = ShipFromAddresses.FirstOrDefault();
            return true;
        }
    }
}
