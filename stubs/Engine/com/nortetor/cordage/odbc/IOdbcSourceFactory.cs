// Stand-in for the shipping engine (com.nortetor.*): makes ODBC sources; the program hands its own to OdbcSourceFactoryProvider.
namespace com.nortetor.cordage.odbc
{
    public interface IOdbcSourceFactory
    {
        ReadOnlyOdbcSource createOdbcSource(OdbcSourceAuth auth);
    }
}
