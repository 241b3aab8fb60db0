// Stand-in for the shipping engine (com.nortetor.*): a named column of a table source (CSV file, ODBC table).
using Newtonsoft.Json.Linq;

namespace com.nortetor.cordage.tablestorage
{
    public class TableColumn
    {
        public string name;
        public string type;

        public TableColumn(string name, string type)
        {
            this.name = name;
            this.type = type;
        }

        public override string ToString() => name;

        internal JToken toJson() => new JObject { ["name"] = name, ["type"] = type };

        internal static TableColumn fromJson(JToken token) => new TableColumn((string)token["name"], (string)token["type"]);
    }
}
