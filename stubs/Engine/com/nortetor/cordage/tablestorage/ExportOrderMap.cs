// Stand-in for the shipping engine (com.nortetor.*): an export map (which order fields go to which file or table columns).
using System.Collections.Generic;
using System.Linq;
using com.nortetor.cordage.mapwizard;
using com.nortetor.cordage.orders;
using Newtonsoft.Json.Linq;

namespace com.nortetor.cordage.tablestorage
{
    public class ExportOrderMap : RSMap
    {
        public bool isBuiltin;

        private Dictionary<LinkDestination, string> _links = new Dictionary<LinkDestination, string>();
        private List<string> _sequence = new List<string>();
        private string _name = "";
        private MapType _destinationType = MapType.CSV;
        private TableColumn[] _columns;
        private string _csvDelimiter = "comma";
        private string _destinationHost;
        private string _destinationLogin;
        private string _destinationPassword;
        private string _destinationTable;

        public ExportOrderMap() : base(MapType.CSV)
        {
        }

        public ExportOrderMap clone()
        {
            var copy = (ExportOrderMap)MemberwiseClone();
            copy._links = new Dictionary<LinkDestination, string>(_links);
            copy._sequence = new List<string>(_sequence);
            copy._columns = (TableColumn[])_columns?.Clone();
            return copy;
        }

        public override string getSerialized() => toJson().ToString();

        /// <summary>The whole map (destination, links, sequence, options), as kept in the settings file and written to a map file.</summary>
        internal JToken toJson() => new JObject
        {
            ["name"] = _name,
            ["type"] = _destinationType.ToString(),
            ["columns"] = _columns == null ? null : new JArray(_columns.Select(column => column.toJson())),
            ["links"] = new JObject(_links.Select(link => new JProperty(link.Key.toString(), link.Value))),
            ["sequence"] = new JArray(_sequence),
            ["csvDelimiter"] = _csvDelimiter,
            ["destinationHost"] = _destinationHost,
            ["destinationLogin"] = _destinationLogin,
            ["destinationPassword"] = _destinationPassword,
            ["destinationTable"] = _destinationTable,
        };

        internal static object fromJson(JToken token)
        {
            var map = new ExportOrderMap
            {
                _name = (string)token["name"],
                _destinationType = RSMap.MapType.valueOf((string)token["type"]) ?? RSMap.MapType.CSV,
                _columns = (token["columns"] as JArray)?.Select(TableColumn.fromJson).ToArray(),
                _sequence = token["sequence"].Select(column => (string)column).ToList(),
                _csvDelimiter = (string)token["csvDelimiter"],
                _destinationHost = (string)token["destinationHost"],
                _destinationLogin = (string)token["destinationLogin"],
                _destinationPassword = (string)token["destinationPassword"],
                _destinationTable = (string)token["destinationTable"],
            };
            foreach (var link in ((JObject)token["links"]).Properties())
            {
                map._links[FieldLists.forName(link.Name)] = (string)link.Value;
            }
            return map;
        }

        public string getName() => _name;
        public void setName(string name) => _name = name;

        public MapType getDestinationType() => _destinationType;
        public void setDestinationType(MapType type) => _destinationType = type;

        public TableColumn[] getColumns() => _columns;
        public void setColumns(TableColumn[] columns) => _columns = columns;

        /// <summary>Links an order field to a column; a null column unlinks it. A new column goes to the end of the sequence.</summary>
        public void define(LinkDestination destination, string column)
        {
            if (string.IsNullOrWhiteSpace(column))
            {
                _links.Remove(destination);
            }
            else
            {
                _links[destination] = column;
            }
            _sequence = _sequence.Where(c => _links.ContainsValue(c)).ToList();
            _sequence.AddRange(_links.Values.Distinct().Where(c => !_sequence.Contains(c)).ToList());
        }

        public string getFieldLink(LinkDestination destination)
        {
            return _links.TryGetValue(destination, out var column) ? column : null;
        }

        /// <summary>The linked columns, in the order they are written.</summary>
        public string[] getSequence() => _sequence.ToArray();

        /// <summary>Puts the linked columns in this order; columns not named keep their place after them.</summary>
        public void setSequence(string[] columns)
        {
            _sequence = columns.Where(c => _sequence.Contains(c)).Concat(_sequence.Where(c => !columns.Contains(c))).ToList();
        }

        /// <summary>The columns an export writes (a java.util.List of strings), in sequence.</summary>
        public java.util.List getColumnTags() => new java.util.ArrayList(_sequence);

        /// <summary>The order's value of the field linked to the column (an item field: the first item); null when none.</summary>
        public string getValue(Order order, string column)
        {
            var destination = _links.FirstOrDefault(link => link.Value == column).Key;
            return destination == null ? null : OrderFields.read(order, destination, 0);
        }

        public string getCSVDelimiter() => _csvDelimiter;
        public void setCSVDelimiter(string delimiter) => _csvDelimiter = delimiter;
        public string getDestinationHost() => _destinationHost;
        public void setDestinationHost(string host) => _destinationHost = host;
        public string getDestinationLogin() => _destinationLogin;
        public void setDestinationLogin(string login) => _destinationLogin = login;
        public string getDestinationPassword() => _destinationPassword;
        public void setDestinationPassword(string password) => _destinationPassword = password;
        public string getDestinationTable() => _destinationTable;
        public void setDestinationTable(string table) => _destinationTable = table;
    }
}
