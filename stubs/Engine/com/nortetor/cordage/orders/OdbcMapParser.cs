// Stand-in for the shipping engine (com.nortetor.*): importer that reads orders from an ODBC source through an order map.
using com.nortetor.cordage.data;
using com.nortetor.cordage.odbc;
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

        /// <summary>Reads the map's table or SQL query through the program's ODBC source factory.</summary>
        public override void startImport(bool resetState)
        {
            var auth = new OdbcSourceAuth(_map.getSourceHost(), _map.getSourceLogin(), _map.getSourcePassword());
            var factory = OdbcSourceFactoryProvider.getInstance().getFactory();
            var source = _map.isSqlQuerySourceType()
                ? factory.createDynamicOdbcSource(auth, _map.getSourceSqlQueryContent())
                : factory.createOdbcSource(auth, _map.getSourceTable());
            base.startImport(resetState);
            source.open();
            try
            {
                orders = MapTableReader.read(source, _map, criteria);
            }
            finally
            {
                source.close();
            }
        }
    }
}
