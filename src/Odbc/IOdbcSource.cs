using com.nortetor.cordage.orders;
using com.nortetor.cordage.tablestorage;
using java.util;

namespace ReadyShipper.Odbc
{
    /// <summary>
    /// Writable source: adds the table name and WriteOrders, whose tags argument is a Java list,
    /// not a .NET one.
    /// </summary>
    public interface IOdbcSource : IReadOnlyOdbcSource
    {
        /// <summary>
        /// Returns current table name.
        /// </summary>
        /// <returns></returns>
        string GetTableName();
        /// <summary>
        /// Writes new orders to the source
        /// </summary>
        /// <param name="count">Count of new orders</param>
        /// <param name="loader">Function, that returns a new order by its ID</param>
        /// <param name="map">Mapping of the source</param>
        /// <returns></returns>
        int WriteOrders(int count, LoadOrderIdFunction loader, ExportOrderMap map, List tags);
    }
}
