/*
 * Holds the export maps read from the map list and the selected one, and passes delete, export and
 * install to the export map manager. Activate replaces Maps with a new collection; delete and a
 * successful reimport call it so the list matches the manager again. Setting a map that is not
 * listed yet as the selection adds it to the list first.
 */
using System;
using System.Collections.ObjectModel;
using com.nortetor.cordage.tablestorage;
using ReadyShipper.Model.MapWizard;
using ReadyShipper.Utils.PropertyNotifiers;
using ReadyShipper.Windows.MapWizard;
using ExportOrderMap = ReadyShipper.Model.Export.ExportOrderMap;

namespace ReadyShipper.ViewModels.Export
{
    /// <summary>
    /// The export maps the map manager holds and the selected one.
    /// </summary>
    public class ExportMapsViewModel : PropertyNotifier, IMapsViewModel
    {
        private ObservableCollection<ExportOrderMap> _maps = new ObservableCollection<ExportOrderMap>();
        private IMap _selectedMap;

        public ObservableCollection<ExportOrderMap> Maps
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
                if (value is ExportOrderMap map && !Maps.Contains(map))
                    Maps.Add(map);
                _selectedMap = value;
                OnPropertyChanged();
            }
        }

        public void Activate()
        {
            // A new collection replaces the old one, so bindings see one change of Maps rather
            // than item-by-item updates.
            Maps = new ObservableCollection<ExportOrderMap>(ExportOrderMap.GetAllMaps());
        }

        public void DeleteMap()
        {
            if (!(SelectedMap is ExportOrderMap map))
                return;
            // The map is removed by its engine map, then the selection is cleared before
            // reloading, so SelectedMap does not keep a map that is no longer listed.
            ExportOrderMapManager.getInstance().removeMap(map.CordageMap);
            SelectedMap = null;
            Activate();
        }

        public void ExportMap(string sourceFileName, string destinationFilePath)
        {
            // No exception handling here: a failure of the manager's export reaches the caller.
            ExportOrderMapManager.getInstance().exportMap(sourceFileName, new java.io.File(destinationFilePath));
        }

        public bool ReimportMap(string filePath)
        {
            try
            {
                // Both a false result and a thrown exception give false, the exception being
                // logged; only a successful install reloads the list.
                if (!ExportOrderMapManager.getInstance().installMap(new java.io.File(filePath)))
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
