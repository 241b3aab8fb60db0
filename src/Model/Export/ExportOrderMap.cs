/*
 * Wraps an engine export map so the export wizard can bind to it. Each setting property reads the
 * wrapped map's getter and writes its setter, and most raise a change notice only when the value
 * differs. The wrapper keeps two lists of its own for display: the column headers, and one
 * ExportFieldMapping row per field. InitHeaders and InitMappings fill these lists. Each row reads
 * its linked column from the map when it is made, and SaveMapping writes the rows' column choices
 * back. Clone and GetAllMaps go through the map manager to copy a map or to wrap every map it
 * holds.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using com.nortetor.cordage.mapwizard;
using com.nortetor.cordage.tablestorage;
using ReadyShipper.Model.MapWizard;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.Model.Export
{
    /// <summary>
    /// Wraps a cordage export map for binding: settings are read from and written straight to the
    /// wrapped map; the wrapper holds only the lists the wizard shows.
    /// </summary>
    public class ExportOrderMap : PropertyNotifier, IMap
    {
        private readonly com.nortetor.cordage.tablestorage.ExportOrderMap _cordageMap;

        /// <summary>
        /// A new, empty engine map is made and wrapped.
        /// </summary>
        public ExportOrderMap() : this(new com.nortetor.cordage.tablestorage.ExportOrderMap())
        {
        }

        public ExportOrderMap(com.nortetor.cordage.tablestorage.ExportOrderMap cordageMap)
        {
            _cordageMap = cordageMap;

            // Headers is filled from the map's own columns during construction, so a loaded map
            // shows its columns before InitHeaders is ever called.
            InitHeadersFromCordage();
        }

        /// <summary>
        /// The wrapped cordage map, the same instance for the life of the wrapper.
        /// </summary>
        public com.nortetor.cordage.tablestorage.ExportOrderMap CordageMap => _cordageMap;

        public ObservableCollection<string> Headers { get; } = new ObservableCollection<string>();

        public ObservableCollection<ExportFieldMapping> Mappings { get; } = new ObservableCollection<ExportFieldMapping>();

        public string Name
        {
            get => _cordageMap.getName();
            set
            {
                // Comparing with the current value first means a binding that writes back the same
                // name raises no change notice.
                if (string.Equals(Name, value, System.StringComparison.Ordinal))
                    return;
                _cordageMap.setName(value);
                OnPropertyChanged(nameof(Name));
            }
        }

        public bool IsBuiltin => _cordageMap.isBuiltin;

        /// <summary>
        /// The four destination types are set through these flags; setting one to true clears the
        /// others, and setting one to false changes nothing.
        /// </summary>
        public bool IsCsv
        {
            get => _cordageMap.getDestinationType() == RSMap.MapType.CSV;
            set => SetDestinationType(value, RSMap.MapType.CSV);
        }

        public bool IsXml
        {
            get => _cordageMap.getDestinationType() == RSMap.MapType.XML;
            set => SetDestinationType(value, RSMap.MapType.XML);
        }

        public bool IsOdbc
        {
            get => _cordageMap.getDestinationType() == RSMap.MapType.ODBC;
            set => SetDestinationType(value, RSMap.MapType.ODBC);
        }

        public bool IsPartyPlanSolutionsXml
        {
            get => _cordageMap.getDestinationType() == RSMap.MapType.XML_PARTY_PLAN_SOLUTIONS;
            set => SetDestinationType(value, RSMap.MapType.XML_PARTY_PLAN_SOLUTIONS);
        }

        public bool IsEditEnabled => true;

        public bool IsTabDelimited
        {
            // Any delimiter other than "tab", including null, reads as false, and writing false
            // stores "comma".
            get => "tab".Equals(_cordageMap.getCSVDelimiter());
            set
            {
                if (IsTabDelimited == value)
                    return;
                _cordageMap.setCSVDelimiter(value ? "tab" : "comma");
                OnPropertyChanged(nameof(IsTabDelimited));
            }
        }

        public string OdbcDsn
        {
            get => _cordageMap.getDestinationHost();
            set
            {
                if (string.Equals(OdbcDsn, value, System.StringComparison.Ordinal))
                    return;
                // A null from the binding is stored as empty text. The comparison uses the raw
                // value, so setting null while the map holds empty text still writes and notifies.
                _cordageMap.setDestinationHost(value ?? string.Empty);
                OnPropertyChanged(nameof(OdbcDsn));
            }
        }

        public string OdbcLogin
        {
            get => _cordageMap.getDestinationLogin();
            set
            {
                if (string.Equals(OdbcLogin, value, System.StringComparison.Ordinal))
                    return;
                _cordageMap.setDestinationLogin(value ?? string.Empty);
                OnPropertyChanged(nameof(OdbcLogin));
            }
        }

        public string OdbcPassword
        {
            get => _cordageMap.getDestinationPassword();
            set
            {
                if (string.Equals(OdbcPassword, value, System.StringComparison.Ordinal))
                    return;
                _cordageMap.setDestinationPassword(value ?? string.Empty);
                OnPropertyChanged(nameof(OdbcPassword));
            }
        }

        public string OdbcTable
        {
            get => _cordageMap.getDestinationTable();
            set
            {
                if (string.Equals(OdbcTable, value, System.StringComparison.Ordinal))
                    return;
                _cordageMap.setDestinationTable(value ?? string.Empty);
                OnPropertyChanged(nameof(OdbcTable));
            }
        }

        /// <summary>
        /// The linked columns in the order they are written.
        /// </summary>
        public string[] Sequence
        {
            get => _cordageMap.getSequence();
            set
            {
                // Unlike the other setters, this one writes and notifies even when the array is
                // unchanged.
                _cordageMap.setSequence(value);
                OnPropertyChanged(nameof(Sequence));
            }
        }

        /// <summary>
        /// The table's columns replace the shown list and the wrapped map's columns.
        /// </summary>
        public void InitHeaders(TableColumn[] headers)
        {
            Headers.Clear();
            // The shown names come from each column's name, in array order. They are set before
            // the columns are handed to the map.
            headers.ToList().ForEach(h => Headers.Add(h.name));
            _cordageMap.setColumns(headers);
        }

        /// <summary>
        /// One row per field of the list, showing the column it is linked to.
        /// </summary>
        public void InitMappings(LinkDestination[] fieldLists)
        {
            Mappings.Clear();
            foreach (var linkDestination in fieldLists)
            {
                // Each row looks up its current column in the map as it is made, so rows built
                // before the map's links are loaded show no column.
                Mappings.Add(new ExportFieldMapping(this, linkDestination));
            }
        }

        public void SaveMapping()
        {
            foreach (var mapping in Mappings)
            {
                // Blank or whitespace-only column names are passed as null, so a row cleared to
                // spaces is handled like an empty one.
                _cordageMap.define(mapping.CordageLink, string.IsNullOrWhiteSpace(mapping.ColumnName) ? null : mapping.ColumnName);
            }
            // Only Sequence is announced after the save, so bindings on it re-read the map's order
            // of linked columns.
            OnPropertyChanged(nameof(Sequence));
        }

        public string GetColumnName(LinkDestination linkDestination)
        {
            return _cordageMap.getFieldLink(linkDestination);
        }

        /// <summary>
        /// The copy is made user-owned: not builtin, and renamed by the map manager.
        /// </summary>
        public IMap Clone()
        {
            // The engine map is copied, and the returned wrapper holds the copy rather than this
            // map.
            var clone = _cordageMap.clone();
            clone.isBuiltin = false;
            // The name is picked from the source map, not from the copy.
            clone.setName(ExportOrderMapManager.getInstance().pickupNameForBuiltinMapCopy(_cordageMap));

            return new ExportOrderMap(clone);
        }

        public static IEnumerable<ExportOrderMap> GetAllMaps()
        {
            // Each engine map from the manager gets a fresh wrapper, so two calls return different
            // wrapper instances for the same map.
            return ExportOrderMapManager.getInstance().getMaps()
                .ToNativeList<com.nortetor.cordage.tablestorage.ExportOrderMap, ExportOrderMap>(c => new ExportOrderMap(c));
        }

        private void SetDestinationType(bool value, RSMap.MapType type)
        {
            // All four flags are announced because a type change flips two of them: the old type
            // to false and the new one to true.
            if (!value || _cordageMap.getDestinationType() == type)
                return;
            _cordageMap.setDestinationType(type);
            OnPropertyChanged(nameof(IsCsv));
            OnPropertyChanged(nameof(IsXml));
            OnPropertyChanged(nameof(IsOdbc));
            OnPropertyChanged(nameof(IsPartyPlanSolutionsXml));
        }

        private void InitHeadersFromCordage()
        {
            Headers.Clear();
            // A map with no columns array leaves Headers empty instead of throwing.
            _cordageMap.getColumns()?.ToList().ForEach(c => Headers.Add(c.name));
        }
    }

    /// <summary>
    /// One row of the wizard's mapping grid, pairing a field of the export list with the column
    /// picked for it. ColumnName changes stay in the row until the map's SaveMapping writes them.
    /// </summary>
    public class ExportFieldMapping
    {
        private readonly ExportOrderMap _map;

        public ExportFieldMapping(ExportOrderMap map, LinkDestination linkDestination)
        {
            _map = map;
            CordageLink = linkDestination;
            ColumnName = map.GetColumnName(linkDestination);
        }

        public LinkDestination CordageLink { get; }

        /// <summary>
        /// The column the field is written to; empty means the field is not exported.
        /// </summary>
        public string ColumnName { get; set; }

        public string Destination => CordageLink.toString();

        /// <summary>
        /// Every row shares the map's Headers collection, so changing the headers updates the
        /// column choices of all rows at once.
        /// </summary>
        public ObservableCollection<string> Columns => _map.Headers;
    }
}
