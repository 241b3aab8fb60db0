/*
 * Options step for export maps: renaming changes the map's Name, and saving adds the map to the
 * export map manager. ChangeMapName does nothing and SaveMap returns false when Map is not an
 * ExportOrderMap.
 */
using System;
using com.nortetor.cordage.tablestorage;
using ReadyShipper.ViewModels.MapWizard;
using ExportOrderMap = ReadyShipper.Model.Export.ExportOrderMap;

namespace ReadyShipper.ViewModels.Export
{
    /// <summary>
    /// Options step of the export map wizard: names the map and saves it in the export map manager.
    /// </summary>
    public class ExportOptionsViewModel : MapOptionsViewModel
    {
        public ExportOrderMap ExportMap => Map as ExportOrderMap;

        public override bool SaveMap()
        {
            if (ExportMap == null)
                return false;

            try
            {
                // A failure to add is logged and shown to the user as an error, and the method
                // returns false instead of throwing.
                ExportOrderMapManager.getInstance().addMap(ExportMap.CordageMap);
                return true;
            }
            catch (Exception ex)
            {
                ex.Log();
                UIDiagnostic.Error("The map couldn't be saved.");
                return false;
            }
        }

        protected override void ChangeMapName(string name)
        {
            if (ExportMap == null)
                return;

            ExportMap.Name = name;
        }

        public override bool IsMapNameOfBuiltIn
        {
            get
            {
                // True only when the manager has a map of the current name and that map is built
                // in.
                var map = ExportOrderMapManager.getInstance().mapForName(Map?.Name);
                return map != null && map.isBuiltin;
            }
        }
    }
}
