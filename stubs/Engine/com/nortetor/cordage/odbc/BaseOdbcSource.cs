// Stand-in for the shipping engine (com.nortetor.*): an ODBC table the engine reads orders from and exports orders to.
using com.nortetor.cordage.orders;
using com.nortetor.cordage.tablestorage;

namespace com.nortetor.cordage.odbc
{
    public abstract class BaseOdbcSource : ReadOnlyOdbcSource
    {
        public abstract string getTableName();

        /// <summary>Writes count orders, loaded through loader, into the table as the map says; returns how many were written.</summary>
        public abstract int writerOrders(int count, LoadOrderIdFunction loader, ExportOrderMap map, java.util.List tags);
    }
}
