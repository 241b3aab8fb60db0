// Stand-in for the shipping engine (com.nortetor.*): what an ODBC source tells about its database (tables, headers, connection).
namespace com.nortetor.cordage.odbc
{
    public interface IOdbcSourceMeta
    {
        /// <summary>The TableColumns of a table.</summary>
        java.util.List getTableHeaders(string table);

        /// <summary>The TableColumns an SQL query returns.</summary>
        java.util.List getSqlQueryHeaders(string sqlQueryContent);

        /// <summary>The table names.</summary>
        java.util.List getTables();

        string getConnectionString();
    }
}
