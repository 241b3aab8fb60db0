// Stand-in for the shipping engine (com.nortetor.*): holds the ODBC source factory the program hands in.
namespace com.nortetor.cordage.odbc
{
    public class OdbcSourceFactoryProvider
    {
        private static readonly OdbcSourceFactoryProvider instance = new OdbcSourceFactoryProvider();

        private IOdbcSourceFactory _factory;

        public static OdbcSourceFactoryProvider getInstance() => instance;

        public IOdbcSourceFactory getFactory() => _factory;

        public void setFactory(IOdbcSourceFactory factory) => _factory = factory;
    }
}
