using System;
using System.Collections.ObjectModel;
using com.nortetor.cordage.plugins.ordermaps;
using ReadyShipper.Model.MapWizard;
using ReadyShipper.Utils.PropertyNotifiers;
using ReadyShipper.Windows.MapWizard;
using OrderMap = ReadyShipper.Model.Import.OrderMap;

namespace ReadyShipper.ViewModels.Import
{
    /// <summary>
    /// The import maps the map manager holds, the selected one, and whether an import may create
    /// orders that already exist.
    /// </summary>
    public class ImportMapsViewModel : PropertyNotifier, IMapsViewModel
    {
        private ObservableCollection<OrderMap> _maps = new ObservableCollection<OrderMap>();
        private IMap _selectedMap;
        private bool _allowDuplicateOrders;

        private static GeneralMapManager MapManager => (GeneralMapManager)OrderMapManager.getInstance();

        public ObservableCollection<OrderMap> Maps
        {
            get => _maps;
            private set
            {
                if (Equals(_maps, value))
                    return;
                _maps = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A map that is not in the list yet (a new map or a copy) is added to it, so the list can
        /// show it as selected.
        /// </summary>
        public IMap SelectedMap
        {
            get => _selectedMap;
            set
            {
                if (Equals(_selectedMap, value))
                    return;
                if (value is OrderMap map && !Maps.Contains(map))
                    Maps.Add(map);
                _selectedMap = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Kept on the selected map as soon as it changes, so a later import reads the current
        /// choice.
        /// </summary>
        public bool AllowDuplicateOrders
        {
            get => _allowDuplicateOrders;
            set
            {
                if (_allowDuplicateOrders == value)
                    return;
                _allowDuplicateOrders = value;
                if (SelectedMap is OrderMap map)
                    map.AllowDuplicateOrders = value;
                OnPropertyChanged();
            }
        }

        public void Activate()
        {
            Maps = new ObservableCollection<OrderMap>(OrderMap.GetAllMaps());
        }

        public void DeleteMap()
        {
            if (!(SelectedMap is OrderMap map))
                return;
            MapManager.removeMap(map);
            SelectedMap = null;
            Activate();
        }

        public void ExportMap(string sourceFileName, string destinationFilePath)
        {
            MapManager.exportMap(sourceFileName, new java.io.File(destinationFilePath));
        }

        public bool ReimportMap(string filePath)
        {
            try
            {
                if (!MapManager.installMap(new java.io.File(filePath)))
                    return false;
            }
            catch (Exception ex)
            {
                ex.Log();
                return false;
            }
            Activate();
            return true;
        }
    }
}
