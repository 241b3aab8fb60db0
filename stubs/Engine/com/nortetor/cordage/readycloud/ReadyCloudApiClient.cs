// Stand-in for the shipping engine (com.nortetor.*): the client of the cloud order service; it reaches no server, so every request fails.
using com.nortetor.cordage.util.dbtypes;

namespace com.nortetor.cordage.readycloud
{
    public class ReadyCloudApiClient
    {
        // A reserved name that never resolves: the stand-in has no service to point at.
        private static string _schema = "https";
        private static string _host = "cloud.invalid";
        private static java.lang.Integer _port;

        public static void setEndPoint(string schema, string host, java.lang.Integer port)
        {
            _schema = schema;
            _host = host;
            _port = port;
        }

        /// <summary>"schema://host[:port]".</summary>
        public static string getEndPoint() => _schema + "://" + _host + (_port == null ? "" : ":" + _port.intValue());

        public static string getEndPointHost() => _host;

        public static string getProductsEndpointV2() => getEndPoint() + "/api/v2/products/";

        /// <summary>The program's client key at the service; the stand-in is registered nowhere, so there is none.</summary>
        public static string getClientKey() => null;

        // The modes shape requests to the service, which the stand-in never sends.
        public static void setTestMode(bool testMode)
        {
        }

        public static void setExperimentalMode(bool experimentalMode)
        {
        }

        public static void setExportLabels(bool exportLabels)
        {
        }

        public static class Organizations
        {
            /// <summary>The organizations a token may use; the service is not reached, so sign-in always fails.</summary>
            public static java.util.List getAll(string token)
            {
                throw CloudUnreachable.Error();
            }
        }

        public static class OrderViews
        {
            public static Page getViews(long organizationId, string token)
            {
                throw CloudUnreachable.Error();
            }
        }

        public static class Products
        {
            public static ProductPage getPage(long organizationId, string token, int page)
            {
                throw CloudUnreachable.Error();
            }

            public static ProductPage getLastUpdated(long organizationId, string token, java.sql.Date since, int page)
            {
                throw CloudUnreachable.Error();
            }

            public static Product create(long organizationId, string token, Product product)
            {
                throw CloudUnreachable.Error();
            }

            public static void update(long organizationId, string token, Product product)
            {
                throw CloudUnreachable.Error();
            }

            public static void delete(long organizationId, string token, DBLong pk)
            {
                throw CloudUnreachable.Error();
            }
        }
    }
}
