// Stand-in for the shipping engine (com.nortetor.*): the DSN and log-in of an ODBC source.
namespace com.nortetor.cordage.odbc
{
    public class OdbcSourceAuth
    {
        public string dsn;
        public string username;
        public string password;

        public OdbcSourceAuth(string dsn, string username, string password)
        {
            this.dsn = dsn;
            this.username = username;
            this.password = password;
        }
    }
}
