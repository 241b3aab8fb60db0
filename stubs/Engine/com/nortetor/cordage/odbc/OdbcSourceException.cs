// Stand-in for the shipping engine (com.nortetor.*): an ODBC source failed (connect, read or write).
namespace com.nortetor.cordage.odbc
{
    public class OdbcSourceException : java.lang.Exception
    {
        public OdbcSourceException(string message, System.Exception cause) : base(message, cause)
        {
        }

        public OdbcSourceException(System.Exception cause) : base(cause)
        {
        }
    }
}
