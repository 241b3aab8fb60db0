// Stand-in for the shipping engine (com.nortetor.*): a map made with the map wizard (import or export), with its source type.
using System.Linq;

namespace com.nortetor.cordage.mapwizard
{
    public class RSMap
    {
        private readonly MapType _mapType;

        public RSMap(MapType mapType)
        {
            _mapType = mapType;
        }

        /// <summary>The map as text, as written to a map file.</summary>
        public virtual string getSerialized() => "type=" + _mapType + "\n";

        public sealed class MapType
        {
            public static readonly MapType CSV = new MapType("CSV");
            public static readonly MapType ODBC = new MapType("ODBC");
            public static readonly MapType XML = new MapType("XML");
            public static readonly MapType XML_PARTY_PLAN_SOLUTIONS = new MapType("XML_PARTY_PLAN_SOLUTIONS");

            /// <summary>The type of that name; null when there is none.</summary>
            public static MapType valueOf(string name) => new[] { CSV, ODBC, XML, XML_PARTY_PLAN_SOLUTIONS }.FirstOrDefault(type => type._name == name);

            private readonly string _name;

            private MapType(string name)
            {
                _name = name;
            }

            public override string ToString() => _name;
        }
    }
}
