/*
 * Map contract adding to the ODBC connection fields a name, built-in flag and source kind flags
 * for CSV, XML, ODBC and tab-delimited data, with observable headers, change notification,
 * cloning, mapping setup from link destinations and saving.
 */
using com.nortetor.cordage.mapwizard;
using com.nortetor.cordage.tablestorage;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace ReadyShipper.Model.MapWizard
{
    public interface IMap : IOdbcMap, INotifyPropertyChanged
    {
        string Name { get; }
        bool IsBuiltin { get; }
        bool IsCsv { get; }
        bool IsXml { get; }
        bool IsOdbc { get; }
        bool IsPartyPlanSolutionsXml { get; }
        bool IsEditEnabled { get; }
        bool IsTabDelimited { get; set; }
        ObservableCollection<string> Headers { get; }
        void InitHeaders(TableColumn[] headers);
        IMap Clone();
        void InitMappings(LinkDestination[] fieldLists);
        void SaveMapping();
    }
}
