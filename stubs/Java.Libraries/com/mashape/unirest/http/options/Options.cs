// Stand-in for Unirest (com.mashape.unirest.http.options): Unirest's global options; the default HTTP client connects nowhere.
using System.Collections.Generic;
using org.apache.http;
using org.apache.http.client.methods;
using org.apache.http.conn;
using org.apache.http.impl.client;
using org.apache.http.protocol;

namespace com.mashape.unirest.http.options
{
    public static class Options
    {
        private static readonly object Sync = new object();
        private static readonly Dictionary<Option, object> Values = new Dictionary<Option, object>();

        static Options()
        {
            refresh();
        }

        public static object getOption(Option option)
        {
            lock (Sync)
            {
                return Values.TryGetValue(option, out var value) ? value : null;
            }
        }

        /// <summary>
        /// Unirest's setOption is public; here it is internal.
        /// </summary>
        internal static void setOption(Option option, object value)
        {
            lock (Sync)
            {
                Values[option] = value;
            }
        }

        /// <summary>Puts a new default HTTP client in place.</summary>
        public static void refresh()
        {
            // Unirest's refresh builds a pooled client that really connects, from the timeout and
            // concurrency options, and also sets the async client and the idle-connection monitor;
            // here only HTTPCLIENT is set.
            setOption(Option.HTTPCLIENT, new UnconnectedHttpClient());
        }

        /// <summary>
        /// The default client: the stand-in makes no network call, so executing a request
        /// throws java.io.IOException, as a client does when it cannot connect.
        /// </summary>
        private sealed class UnconnectedHttpClient : CloseableHttpClient
        {
            private readonly ClientConnectionManager _connectionManager = new UnconnectedConnectionManager();
            private readonly org.apache.http.@params.HttpParams _params = new NoParams();

            public override void close()
            {
            }

            public override ClientConnectionManager getConnectionManager()
            {
                return _connectionManager;
            }

            public override org.apache.http.@params.HttpParams getParams()
            {
                return _params;
            }

            protected override CloseableHttpResponse doExecute(HttpHost target, HttpRequest request, HttpContext context)
            {
                throw new java.io.IOException("Cannot connect to " + request?.getRequestLine()?.getUri() + ": the stand-in client makes no network calls");
            }
        }

        private sealed class NoParams : org.apache.http.@params.HttpParams
        {
        }

        private sealed class UnconnectedConnectionManager : ClientConnectionManager
        {
            private readonly org.apache.http.conn.scheme.SchemeRegistry _schemeRegistry = new org.apache.http.conn.scheme.SchemeRegistry();

            public org.apache.http.conn.scheme.SchemeRegistry getSchemeRegistry()
            {
                return _schemeRegistry;
            }

            public ClientConnectionRequest requestConnection(org.apache.http.conn.routing.HttpRoute route, object state)
            {
                throw new java.io.IOException("The stand-in client makes no network connections");
            }

            public void releaseConnection(ManagedClientConnection connection, long validDuration, java.util.concurrent.TimeUnit timeUnit)
            {
            }

            public void closeIdleConnections(long idleTime, java.util.concurrent.TimeUnit timeUnit)
            {
            }

            public void closeExpiredConnections()
            {
            }

            public void shutdown()
            {
            }
        }
    }
}
