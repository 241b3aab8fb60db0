/*
 * Map option choosing a SQL query text as the ODBC source.
 */
namespace ReadyShipper.Model.Import
{
    public interface IOdbcImportMap
    {
        bool IsSqlQuerySourceType { get; set; }
        string SqlQueryContent { get; set; }
    }
}
