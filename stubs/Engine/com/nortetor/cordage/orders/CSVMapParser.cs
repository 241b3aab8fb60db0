// Stand-in for the shipping engine (com.nortetor.*): importer that reads orders from a CSV file through an order map.
using com.nortetor.cordage.data;
using com.nortetor.cordage.plugins.ordermaps;

namespace com.nortetor.cordage.orders
{
    public class CSVMapParser : OrderFileImporter
    {
        private readonly OrderMap _map;

        public CSVMapParser(OrderMap map)
        {
            _map = map;
        }
    }
}
