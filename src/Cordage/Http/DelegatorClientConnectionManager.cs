/*
 * Implements the Apache connection manager interface by handing each call to a wrapped manager,
 * and also holds a .NET HttpClient whose lifetime is tied to this manager. Scheme lookup,
 * connection requests and releases, and idle or expired cleanup pass their arguments through
 * unchanged. Only shutdown does extra work.
 */
using org.apache.http.conn;
using org.apache.http.conn.routing;
using org.apache.http.conn.scheme;
using System.Net.Http;
using java.util.concurrent;

namespace ReadyShipper.Cordage.Http
{
    public class DelegatorClientConnectionManager : ClientConnectionManager
    {
        private HttpClient nativeClient;
        private ClientConnectionManager delegator;


        public DelegatorClientConnectionManager(HttpClient nativeClient, ClientConnectionManager delegator)
        {
            this.nativeClient = nativeClient;
            this.delegator = delegator;
        }


        public SchemeRegistry getSchemeRegistry()
        {
            return delegator.getSchemeRegistry();
        }

        public ClientConnectionRequest requestConnection(HttpRoute hr, object obj)
        {
            return delegator.requestConnection(hr, obj);
        }

        public void releaseConnection(ManagedClientConnection mcc, long l, TimeUnit tu)
        {
            delegator.releaseConnection(mcc, l, tu);
        }

        public void closeIdleConnections(long l, TimeUnit tu)
        {
            delegator.closeIdleConnections(l, tu);
        }

        public void closeExpiredConnections()
        {
            delegator.closeExpiredConnections();
        }

        /// <summary>
        /// The native client is disposed before the wrapped manager shuts down, so if Dispose
        /// throws, the wrapped manager's shutdown is never reached.
        /// </summary>
        public void shutdown()
        {
            nativeClient.Dispose();
            delegator.shutdown();
        }
    }
}
