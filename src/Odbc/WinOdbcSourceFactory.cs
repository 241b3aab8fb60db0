/*
 * Builds a new ODBC source for each engine request and wraps it in the adapter for its kind:
 * read-only by table, read-only by SQL query, or writable by table.
 */
using com.nortetor.cordage.odbc;
using ReadyShipper.Odbc.Adapters;

namespace ReadyShipper.Odbc
{
    /// <summary>
    /// Hands the engine the program's ODBC sources (over System.Data.Odbc), wrapped in the adapters
    /// the engine reads and writes through.
    /// </summary>
    public class WinOdbcSourceFactory : IOdbcSourceFactory
    {
        public ReadOnlyOdbcSource createOdbcSource(OdbcSourceAuth auth)
        {
            // No table is named here, unlike the overload below.
            return new CordageReadOnlyOdbcSourceAdapter(new WinReadOnlyOdbcSource(auth, null));
        }

        public ReadOnlyOdbcSource createOdbcSource(OdbcSourceAuth auth, string table)
        {
            return new CordageReadOnlyOdbcSourceAdapter(new WinReadOnlyOdbcSource(auth, table));
        }

        public ReadOnlyOdbcSource createDynamicOdbcSource(OdbcSourceAuth auth, string sqlQueryContent)
        {
            // The query text is kept as given and run as the source's select.
            return new CordageDynamicOdbcSourceAdapter(new WinDynamicOdbcSource(auth, sqlQueryContent));
        }

        public BaseOdbcSource createWritableOdbcSource(OdbcSourceAuth auth, string table)
        {
            // Only this kind writes, inserting exported orders as table rows.
            return new CordageOdbcSourceAdapter(new WinOdbcSource(auth, table));
        }
    }
}
