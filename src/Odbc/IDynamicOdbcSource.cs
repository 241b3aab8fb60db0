/*
 * A read-only ODBC source that also returns its SQL query text.
 */
namespace ReadyShipper.Odbc
{
    public interface IDynamicOdbcSource : IReadOnlyOdbcSource
    {
        string GetSqlQueryContent();
    }
}
