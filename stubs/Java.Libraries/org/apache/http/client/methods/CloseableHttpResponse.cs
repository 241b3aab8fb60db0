// Stand-in for Apache HttpClient/HttpCore (org.apache.http.client.methods): a response that is closed after use.
namespace org.apache.http.client.methods
{
    public interface CloseableHttpResponse : System.IDisposable
    {
        void close();
    }
}
