/*
 * Order import map options page in the map wizard. It views the inherited Map as an OrderMap and
 * re-announces ImportMap whenever Map changes. It saves by handing the map to the OrderMapManager
 * singleton's addMap, which turns any exception into a UI error and a false result.
 * IsMapNameOfBuiltIn asks the same manager for a map with the current name and reads its isBuiltin
 * flag.
 */
using System;
using System.ComponentModel;
using ReadyShipper.Model.Import;
using ReadyShipper.ViewModels.MapWizard;

namespace ReadyShipper.ViewModels.Import
{
    public class ImportOptionsViewModel : MapOptionsViewModel
    {
        public ImportOptionsViewModel()
        {
            // Listens to its own notices, so bindings on ImportMap refresh whenever the base class
            // announces a new Map.
            PropertyChanged += ImportOptionsViewModel_PropertyChanged;
        }

        private void ImportOptionsViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(Map))
            {
                return;
            }
            OnPropertyChanged(nameof(ImportMap));
        }

        public OrderMap ImportMap => Map as OrderMap;

        public string[] BillingStatusList => com.nortetor.cordage.orders.BillingStatus.getDisplayNames();

        public override bool SaveMap()
        {
            // Nothing to save when Map is not an OrderMap.
            if (ImportMap == null)
            {
                return false;
            }

            try
            {
                com.nortetor.cordage.plugins.ordermaps.OrderMapManager.getInstance()
                    .addMap((com.nortetor.cordage.plugins.ordermaps.OrderMap)ImportMap);
                return true;
            }
            catch (Exception)
            {
                UIDiagnostic.Error("The map couldn't be saved.");
                return false;
            }
        }

        protected override void ChangeMapName(string name)
        {
            // The rename is dropped when Map is not an OrderMap.
            if (ImportMap == null)
            {
                return;
            }

            ImportMap.Name = name;
        }

        public override bool IsMapNameOfBuiltIn
        {
            get
            {
                var map = com.nortetor.cordage.plugins.ordermaps.OrderMapManager.getInstance().mapForName(Map?.Name);
                return map != null && map.isBuiltin;
            }
        }
    }
}
