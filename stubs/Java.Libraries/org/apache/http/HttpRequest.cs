// Stand-in for Apache HttpClient/HttpCore (org.apache.http): an HTTP request.
namespace org.apache.http
{
    public interface HttpRequest
    {
        RequestLine getRequestLine();

        Header[] getAllHeaders();

        Header getFirstHeader(string name);
    }
}
