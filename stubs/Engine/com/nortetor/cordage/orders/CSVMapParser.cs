// Stand-in for the shipping engine (com.nortetor.*): importer that reads orders from a CSV file through an order map.
using com.nortetor.cordage.data;
using com.nortetor.cordage.plugins.ordermaps;
using com.nortetor.cordage.tablestorage;

namespace com.nortetor.cordage.orders
{
    public class CSVMapParser : OrderFileImporter
    {
        private readonly OrderMap _map;

        public CSVMapParser(OrderMap map)
        {
            _map = map;
        }

        /// <summary>Reads the file in the map's encoding and delimiter; an unreadable file throws.</summary>
        public override void startImport(bool resetState)
        {
            base.startImport(resetState);
            var parser = new CSVParser(filename, _map.getEncoding(), _map.getCSVDelimiter() == "tab" ? '\t' : ',');
            parser.open();
            orders = MapTableReader.read(parser, _map, criteria);
        }
    }
}
