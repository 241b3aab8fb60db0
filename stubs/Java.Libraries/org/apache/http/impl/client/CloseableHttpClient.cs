// Stand-in for Apache HttpClient/HttpCore (org.apache.http.impl.client): the base of HTTP clients: execute runs the subclass's doExecute.
namespace org.apache.http.impl.client
{
    public abstract class CloseableHttpClient
    {
        public abstract void close();

        public abstract org.apache.http.conn.ClientConnectionManager getConnectionManager();

        public abstract org.apache.http.@params.HttpParams getParams();

        protected abstract org.apache.http.client.methods.CloseableHttpResponse doExecute(HttpHost target, HttpRequest request, org.apache.http.protocol.HttpContext context);

        public org.apache.http.client.methods.CloseableHttpResponse execute(HttpHost target, HttpRequest request, org.apache.http.protocol.HttpContext context)
        {
            return doExecute(target, request, context);
        }
    }
}
