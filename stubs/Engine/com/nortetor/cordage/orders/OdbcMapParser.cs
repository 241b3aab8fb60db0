// Stand-in for the shipping engine (com.nortetor.*): importer that reads orders from an ODBC source through an order map.
using com.nortetor.cordage.data;
using com.nortetor.cordage.plugins.ordermaps;

namespace com.nortetor.cordage.orders
{
    public class OdbcMapParser : OrderFileImporter
    {
        private readonly OrderMap _map;

        public OdbcMapParser(OrderMap map)
        {
            _map = map;
        }
    }
}
