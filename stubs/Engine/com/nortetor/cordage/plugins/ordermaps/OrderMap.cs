// Stand-in for the shipping engine (com.nortetor.*): an import map (source settings and field links), stored as set.
using System.Collections.Generic;
using System.Linq;
using com.nortetor.cordage.mapwizard;
using com.nortetor.cordage.tablestorage;
using Newtonsoft.Json.Linq;

namespace com.nortetor.cordage.plugins.ordermaps
{
    public class OrderMap
    {
        /// <summary>Encodings an order file may be read in, by name.</summary>
        public static readonly java.util.Map SUPPORTED_ENCODINGS = Encodings("UTF-8", "UTF-16", "US-ASCII", "ISO-8859-1", "windows-1252");

        public bool isBuiltin;
        public OrderMap originalMap;

        private Dictionary<LinkDestination, string> _links = new Dictionary<LinkDestination, string>();
        private Dictionary<LinkDestination, List<string>> _repeatLinks = new Dictionary<LinkDestination, List<string>>();
        private string _name;
        private RSMap.MapType _sourceType = RSMap.MapType.CSV;
        private TableColumn[] _columns;
        private string _csvDelimiter = "comma";
        private string _encoding = "UTF-8";
        private string _orderTimeFormat;
        private string _weightUnits;
        private string _defaultBillingStatus;
        private bool _useBillIfNoShip;
        private bool _addressLastNameFirst;
        private bool _sqlQuerySourceType;
        private string _sourceHost;
        private string _sourceLogin;
        private string _sourcePassword;
        private string _sourceTable;
        private string _sourceSqlQueryContent;

        public OrderMap(string name)
        {
            _name = name;
        }

        private static java.util.Map Encodings(params string[] names)
        {
            var map = new java.util.LinkedHashMap();
            foreach (var name in names)
            {
                map.put(name, name);
            }
            return map;
        }

        public OrderMap clone()
        {
            var copy = (OrderMap)MemberwiseClone();
            copy._links = new Dictionary<LinkDestination, string>(_links);
            copy._repeatLinks = new Dictionary<LinkDestination, List<string>>();
            foreach (var pair in _repeatLinks)
            {
                copy._repeatLinks[pair.Key] = new List<string>(pair.Value);
            }
            copy._columns = (TableColumn[])_columns?.Clone();
            copy.originalMap = this;
            return copy;
        }

        /// <summary>The whole map (source, links, repeat levels, options), as kept in the settings file and written to a map file.</summary>
        internal JToken toJson() => new JObject
        {
            ["name"] = _name,
            ["type"] = _sourceType.ToString(),
            ["columns"] = _columns == null ? null : new JArray(_columns.Select(column => column.toJson())),
            ["links"] = new JObject(_links.Select(link => new JProperty(link.Key.toString(), link.Value))),
            ["repeatLinks"] = new JObject(_repeatLinks.Select(link => new JProperty(link.Key.toString(), new JArray(link.Value)))),
            ["csvDelimiter"] = _csvDelimiter,
            ["encoding"] = _encoding,
            ["orderTimeFormat"] = _orderTimeFormat,
            ["weightUnits"] = _weightUnits,
            ["defaultBillingStatus"] = _defaultBillingStatus,
            ["useBillIfNoShip"] = _useBillIfNoShip,
            ["addressLastNameFirst"] = _addressLastNameFirst,
            ["sqlQuerySourceType"] = _sqlQuerySourceType,
            ["sourceHost"] = _sourceHost,
            ["sourceLogin"] = _sourceLogin,
            ["sourcePassword"] = _sourcePassword,
            ["sourceTable"] = _sourceTable,
            ["sourceSqlQueryContent"] = _sourceSqlQueryContent,
        };

        internal static object fromJson(JToken token)
        {
            var map = new OrderMap((string)token["name"])
            {
                _sourceType = RSMap.MapType.valueOf((string)token["type"]) ?? RSMap.MapType.CSV,
                _columns = (token["columns"] as JArray)?.Select(TableColumn.fromJson).ToArray(),
                _csvDelimiter = (string)token["csvDelimiter"],
                _encoding = (string)token["encoding"],
                _orderTimeFormat = (string)token["orderTimeFormat"],
                _weightUnits = (string)token["weightUnits"],
                _defaultBillingStatus = (string)token["defaultBillingStatus"],
                _useBillIfNoShip = (bool)token["useBillIfNoShip"],
                _addressLastNameFirst = (bool)token["addressLastNameFirst"],
                _sqlQuerySourceType = (bool)token["sqlQuerySourceType"],
                _sourceHost = (string)token["sourceHost"],
                _sourceLogin = (string)token["sourceLogin"],
                _sourcePassword = (string)token["sourcePassword"],
                _sourceTable = (string)token["sourceTable"],
                _sourceSqlQueryContent = (string)token["sourceSqlQueryContent"],
            };
            foreach (var link in ((JObject)token["links"]).Properties())
            {
                map._links[FieldLists.forName(link.Name)] = (string)link.Value;
            }
            foreach (var link in ((JObject)token["repeatLinks"]).Properties())
            {
                map._repeatLinks[FieldLists.forName(link.Name)] = link.Value.Select(header => (string)header).ToList();
            }
            return map;
        }

        public string getName() => _name;
        public void setName(string name) => _name = name;

        public RSMap.MapType getSourceType() => _sourceType;
        public bool isCSV() => _sourceType == RSMap.MapType.CSV;

        /// <summary>A map that is not a CSV map reads an ODBC source.</summary>
        public void setCSV(bool csv) => _sourceType = csv ? RSMap.MapType.CSV : RSMap.MapType.ODBC;

        public TableColumn[] getColumns() => _columns;
        public void setColumns(TableColumn[] columns) => _columns = columns;

        public void define(LinkDestination destination, string sourceHeader) => _links[destination] = sourceHeader;

        public string getFieldLink(LinkDestination destination)
        {
            return _links.TryGetValue(destination, out var header) ? header : null;
        }

        public void clearRepeatLink(LinkDestination destination) => _repeatLinks.Remove(destination);

        public void addRepeatLink(LinkDestination destination, string sourceHeader)
        {
            if (!_repeatLinks.TryGetValue(destination, out var headers))
            {
                _repeatLinks[destination] = headers = new List<string>();
            }
            headers.Add(sourceHeader);
        }

        public string getRepeatLink(LinkDestination destination, int repeatLevel)
        {
            return _repeatLinks.TryGetValue(destination, out var headers) && repeatLevel < headers.Count ? headers[repeatLevel] : null;
        }

        public string getCSVDelimiter() => _csvDelimiter;
        public void setCSVDelimiter(string delimiter) => _csvDelimiter = delimiter;
        public string getEncoding() => _encoding;
        public void setEncoding(string encoding) => _encoding = encoding;
        public string getOrderTimeFormat() => _orderTimeFormat;
        public void setOrderTimeFormat(string format) => _orderTimeFormat = format;
        public string getWeightUnits() => _weightUnits;
        public void setWeightUnits(string units) => _weightUnits = units;
        public string getDefaultBillingStatus() => _defaultBillingStatus;
        public void setDefaultBillingStatus(string status) => _defaultBillingStatus = status;
        public bool getUseBillIfNoShip() => _useBillIfNoShip;
        public void setUseBillIfNoShip(bool use) => _useBillIfNoShip = use;
        public bool getAddressLastNameFirst() => _addressLastNameFirst;
        public void setAddressLastNameFirst(bool lastNameFirst) => _addressLastNameFirst = lastNameFirst;
        public bool isSqlQuerySourceType() => _sqlQuerySourceType;
        public void setSqlQuerySourceType(bool sqlQuery) => _sqlQuerySourceType = sqlQuery;
        public string getSourceHost() => _sourceHost;
        public void setSourceHost(string host) => _sourceHost = host;
        public string getSourceLogin() => _sourceLogin;
        public void setSourceLogin(string login) => _sourceLogin = login;
        public string getSourcePassword() => _sourcePassword;
        public void setSourcePassword(string password) => _sourcePassword = password;
        public string getSourceTable() => _sourceTable;
        public void setSourceTable(string table) => _sourceTable = table;
        public string getSourceSqlQueryContent() => _sourceSqlQueryContent;
        public void setSourceSqlQueryContent(string query) => _sourceSqlQueryContent = query;
    }
}
