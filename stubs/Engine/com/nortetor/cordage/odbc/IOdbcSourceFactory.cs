// Stand-in for the shipping engine (com.nortetor.*): makes ODBC sources; the program hands its own to OdbcSourceFactoryProvider.
namespace com.nortetor.cordage.odbc
{
    public interface IOdbcSourceFactory
    {
        ReadOnlyOdbcSource createOdbcSource(OdbcSourceAuth auth);

        /// <summary>The rows of a table.</summary>
        ReadOnlyOdbcSource createOdbcSource(OdbcSourceAuth auth, string table);

        /// <summary>The rows an SQL query returns.</summary>
        ReadOnlyOdbcSource createDynamicOdbcSource(OdbcSourceAuth auth, string sqlQueryContent);

        /// <summary>A table exported orders are written into.</summary>
        BaseOdbcSource createWritableOdbcSource(OdbcSourceAuth auth, string table);
    }
}
