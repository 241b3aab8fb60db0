// Stand-in for Apache HttpClient/HttpCore (org.apache.http): a request that carries a body.
namespace org.apache.http
{
    public interface HttpEntityEnclosingRequest : HttpRequest
    {
        HttpEntity getEntity();
    }
}
