// Stand-in for Apache HttpClient/HttpCore (org.apache.http.conn): the manager of a client's connections.
namespace org.apache.http.conn
{
    public interface ClientConnectionManager
    {
        scheme.SchemeRegistry getSchemeRegistry();

        ClientConnectionRequest requestConnection(routing.HttpRoute route, object state);

        void releaseConnection(ManagedClientConnection connection, long validDuration, java.util.concurrent.TimeUnit timeUnit);

        void closeIdleConnections(long idleTime, java.util.concurrent.TimeUnit timeUnit);

        void closeExpiredConnections();

        void shutdown();
    }
}
